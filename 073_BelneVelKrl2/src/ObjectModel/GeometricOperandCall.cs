/*
 * Operand that wraps a call and reports itself as one. Clone copies the call and re-parents it.
 * ToKrl requires Call to be set.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class GeometricOperandCall : GeometricOperand, IMultiElementLine
    {
        public override object Clone()
        {
            var rv = new GeometricOperandCall
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };

            var call = (Call) Call?.Clone();
            if (call != null)
            {
                rv.Call = call;
                call.Parent = rv;
            }

            return rv;
        }

        /// <summary>
        /// Yields Call even when it is null.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            yield return this.Call;
        }

        public IKrlCall Call { get; set; }

        public override IKrlCall GetCall()
        {
            return this.Call;
        }

        public override bool IsCall()
        {
            return true;
        }

        public override string ToKrl(IFormatterContext context)
        {
            return this.Call.ToKrl(context);
        }

        /// <summary>
        /// Returns true regardless of whether Call is set.
        /// </summary>
        public override bool TryGetCall(out IKrlCall call)
        {
            call = this.Call;
            return true;
        }
    }
}
