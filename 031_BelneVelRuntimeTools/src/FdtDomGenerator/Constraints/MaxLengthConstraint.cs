/*
 * Constraint holding a single maximum length as an integer Value, with no range check.
 */
namespace BelneVel.RuntimeTools.FdtDomGenerator.Constraints
{
    public class MaxLengthConstraint : Constraint
    {
        public int Value { get; set; }
    }
}
