/*
 * One named member of an enumeration, rendered as its name exactly as stored. A clone carries the
 * same name and source positions.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class EnumerationItem : KrlElement, IKrlEnumItem
    {
        public EnumerationItem(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public override object Clone()
        {
            return new EnumerationItem(Name)
                   {
                       Line = Line,
                       Column = Column,
                       EndColumn = EndColumn,
                       ParsedToLine = ParsedToLine
                   };
        }

        public override string ToKrl(IFormatterContext context)
        {
            return Name;
        }
    }
}
