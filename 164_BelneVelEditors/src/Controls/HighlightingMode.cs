/*
 * Modes for what a highlighting matches on: text, location, or text or terms.
 */
namespace BelneVel.Editors.Controls
{
    public enum HighlightingMode
    {
        ByText,

        ByLocation,

        ByTextOrTerms
    }
}
