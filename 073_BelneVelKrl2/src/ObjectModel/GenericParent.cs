/*
 * A bare KrlElement holding one Child node; cloning and KRL rendering both throw
 * NotSupportedException.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class GenericParent : KrlElement
    {
        public KrlNode Child { get; set; }

        public override object Clone()
        {
            throw new System.NotSupportedException();
        }

        public override string ToKrl(IFormatterContext context)
        {
            throw new System.NotSupportedException();
        }
    }
}
