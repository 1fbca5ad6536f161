/*
 * Identifier node for a channel's variable name, cloned by deep-copying its Id and copying the
 * source position.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public class ChannelVariableId : SingleIdIdentifiable
    {
        public ChannelVariableId(Id id) : base(id)
        {
        }

        public override object Clone()
        {
            return new ChannelVariableId((Id)Id.Clone())
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn
            };
        }
    }
}
