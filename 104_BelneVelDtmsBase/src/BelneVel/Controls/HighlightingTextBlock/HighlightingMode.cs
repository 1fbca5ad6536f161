/*
 * Selects the render path in HighlightingTextBlock.OnRender: fixed span, SearchText, or SearchText
 * plus SearchTerms.
 */
namespace BelneVel.Controls.HighlightingTextBlock
{
    public enum HighlightingMode
    {
        ByText = 0,
        ByLocation = 1,
        ByTextOrTerms = 2,
    }
}
