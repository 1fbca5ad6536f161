using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;

namespace BelneVel.Editors.Krl.QuickFix
{
    public class HoverWindow : InsightWindow
    {
        public HoverWindow(TextArea textArea) : base(textArea)
        {
            // On line 1 there is no line above, so the default position is kept.
            if (this.TextArea.Caret.Line > 1)
            {
                this.SetPosition(new ICSharpCode.AvalonEdit.TextViewPosition(this.TextArea.Caret.Line - 1, this.TextArea.Caret.Column));
            }

            this.MaxWidth = 200;
            this.MaxHeight = 120;

            // Remove border
            this.Background = Brushes.Transparent;
            this.BorderBrush = Brushes.Transparent;
        }

        public void SetPos()
        {
            // Two lines above the caret, clamped to line 1, at column 1. A caret on line 2 gives
            // line 1.
            var line = this.TextArea.Caret.Line - 2;
            this.SetPosition(new ICSharpCode.AvalonEdit.TextViewPosition(Math.Max(line, 1), 1));
        }
    }
}
