/*
 * Colorizes snippet placeholders while AvalonEdit renders each line. Every span from one dollar
 * sign to the next with only word characters between is drawn bold italic. $end$ and $selection$
 * are drawn in dark red and every other placeholder in red.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Media;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace BelneVel.Editors.Snippet
{
    public class Transformer : DocumentColorizingTransformer
    {
        private SolidColorBrush endBrush;
        private SolidColorBrush foregroundBrush;

        /// <summary>
        /// Create an instance of the transformer to create the $ fields
        /// </summary>
        public Transformer()
        {
            this.foregroundBrush = Brushes.Red;
            this.endBrush = Brushes.DarkRed;
        }

        protected override void ColorizeLine(DocumentLine line)
        {
            // The pattern also matches "$$" with an empty name, and matches do not overlap: in
            // "$a$b$" only "$a$" is found, scanning left to right.
            foreach (Match match in Regex.Matches(CurrentContext.Document.GetText(line), @"\$\w*\$"))
            {
                // The comparison ignores case, so "$END$" also gets the dark red brush.
                var myBrush = (match.Value.Equals("$end$", StringComparison.InvariantCultureIgnoreCase) || match.Value.Equals("$selection$", StringComparison.InvariantCultureIgnoreCase)) ? endBrush : foregroundBrush;
                // match.Index is relative to the line text, so the line's start offset is added; a
                // match at index 4 on a line starting at offset 100 colors offsets 104 to 104 plus
                // the match length.
                int offset = line.Offset + match.Index;
                this.ChangeLinePart(
                    offset,
                    offset + match.Length,
                    element =>
                    {
                        // The current typeface's family and stretch are kept; only style and
                        // weight change.
                        var tf = element.TextRunProperties.Typeface;
                        element.TextRunProperties.SetForegroundBrush(myBrush);
                        element.TextRunProperties.SetTypeface(new Typeface(tf.FontFamily, System.Windows.FontStyles.Italic, System.Windows.FontWeights.Bold, tf.Stretch));
                    }
                    );
            }
        }
    }
}
