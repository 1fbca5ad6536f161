/*
 * Plain data holder for a pulse instruction: an expression, an identifier string, and index and
 * value additions.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using BelneVel.Krl2.Contracts;

    public class Pulse : InstructionTech
    {
        public IKrlExpression Expression { get; set; }

        public string Id { get; set; }

        public IKrlAddition Index { get; set; }

        public IKrlAddition Value { get; set; }
    }
}
