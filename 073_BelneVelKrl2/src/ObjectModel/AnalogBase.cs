/*
 * Holds the state shared by ANIN and ANOUT statements: the on/off mode, the referenced identifier
 * and the value expression.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal abstract class AnalogBase : InstructionTech, IKrlAnalog
    {
        protected AnalogBase()
        {
        }

        public IoMode Switch { get; set; }

        public IKrlIdentifierReference Identifier
        {
            get { return IdReference; }
        }

        public IKrlAddition Expression { get; internal set; }

        internal IdReference IdReference { get; set; }

        /// <summary>
        /// Rejects null and returns the same value, so the caller can store it and keep using it in
        /// one step.
        /// </summary>
        internal Addition SetExpression([NotNull] Addition value)
        {
            Expression = value ?? throw new ArgumentNullException(nameof(value));
            return value;
        }
    }
}
