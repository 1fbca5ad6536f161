/*
 * Holds a selection's first and last line and its multiline flag.
 */
namespace BelneVel.Editors.Krl
{
    public class SelectionInfo
    {
        public int EndLine { get; set; }

        public bool IsMultiline { get; set; }

        public int StartLine { get; set; }
    }
}
