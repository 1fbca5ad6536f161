/*
 * Identifier node for a predefined channel name built around a single Id. Clone copies the Id and
 * carries over the source position fields.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public class PredefChannelName : SingleIdIdentifiable
    {
        public PredefChannelName(Id id)
            : base(id)
        {
        }

        public override object Clone()
        {
            return new PredefChannelName((Id)Id.Clone())
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
        }
    }
}
