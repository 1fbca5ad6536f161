namespace BelneVel.BasisTech.InlineForms.ControlStructure
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines the control structure term
    /// </summary>
    public class TermStructure
    {
        /// <summary>
        /// A term of a condition: a key, an optional negation, its operands and the operand type
        /// they share.
        /// </summary>
        public TermStructure()
        {
            // Operands starts as an empty list rather than null, so entries can be added right
            // away.
            Operands = new List<OperandStructure>();
        }

        /// <summary>
        /// Gets or sets Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Negate
        /// </summary>
        public bool Negated { get; set; }

        /// <summary>
        /// Gets or sets the Operands
        /// </summary>
        public List<OperandStructure> Operands { get; set; }

        /// <summary>
        /// Gets or sets the operand type of the term
        /// </summary>
        public OperandType OperandType { get; set; }
    }
}
