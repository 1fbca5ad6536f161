/*
 * Spline variant of the default SPS behavior: it always notifies the parent and uses attribute key
 * "SEL".
 */
namespace BelneVel.DraraNor.InlineForms.Logic.Behavior
{
    public class SplineSpsBehavior : DefaultSpsBehavior
    {
        public SplineSpsBehavior(Interfaces.ILogicBase parentbase) : base(parentbase)
        {
            Parent = parentbase;
        }

        public override bool NotfiyParentOnChange => true;

        public override string AttributeKey => "SEL";
    }
}
