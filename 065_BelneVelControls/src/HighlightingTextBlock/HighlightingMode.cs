/*
 * Three highlighting choices for the text block: ByText, ByLocation and ByTextOrTerms.
 */
namespace BelneVel.Controls.HighlightingTextBlock
{
    public enum HighlightingMode
    {
        ByText,

        ByLocation,

        ByTextOrTerms
    }
}
