/*
 * Lets a constant stand as a switch case identifier, with source text that is exactly the
 * constant's own text. Clone copies the position fields, then the Constant through CloneProperty
 * with the new instance passed in.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class ConstantValueSwitchId : SwitchId, IKrlSwitchConstantValue
    {
        public ConstantValueSwitchId(Constant constant)
        {
            Constant = constant;
        }

        private ConstantValueSwitchId()
        {
        }

        public IKrlConstant Constant { get; set; }

        public override object Clone()
        {
            ConstantValueSwitchId clone = new ConstantValueSwitchId { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn };
            clone.Constant = this.CloneProperty(clone, x => x.Constant);
            return clone;
        }

        public override string ToKrl(IFormatterContext context)
        {
            return Constant.ToKrl(context);
        }
    }
}
