/*
 * Enumerates four operand choices, None, And, Or and Exor, valued 0 to 3.
 */
namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
    public enum OperandType
    {
        None,
        And,
        Or,
        Exor,
    }
}
