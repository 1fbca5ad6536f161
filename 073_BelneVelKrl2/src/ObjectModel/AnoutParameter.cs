/*
 * A single NAME = expression pair for analog output settings. Rendering needs Expression set, and
 * cloning always throws NotSupportedException.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class AnoutParameter : KrlElement
    {
        public IKrlAddition Expression { get; set; }

        public string Name { get; set; }

        #region Overrides of KrlElement
        public override string ToKrl(IFormatterContext context)
        {
            return Name + " = " + Expression.ToKrl();
        }

        public override object Clone()
        {
            throw new NotSupportedException("Cloning this is not required as this is for internal use only.");
        }
        #endregion
    }
}
