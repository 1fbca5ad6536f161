/*
 * Exposes the viewport container's content typed as a TextBlock; reading it casts, so content of
 * another type throws InvalidCastException.
 */
using System.Windows.Controls;
using Microsoft.Research.DynamicDataDisplay.Charts;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    public class TextBlockContainer : ViewportUIContainer
    {
        public new TextBlock Content
        {
            get { return (TextBlock)base.Content; }
            set { base.Content = value; }
        }
    }
}
