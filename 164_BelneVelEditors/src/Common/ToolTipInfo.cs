/*
 * Holds the line, column, offset and word for a tooltip position.
 */
namespace BelneVel.Editors.Common
{
    public class ToolTipInfo
    {

        public int Column { get; set; }

        public int Line { get; set; }

        public int Offset { get; set; }

        public string WordUnderMouse { get; set; }
    }
}
