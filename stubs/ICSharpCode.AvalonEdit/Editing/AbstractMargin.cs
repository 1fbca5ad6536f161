// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System.Windows;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>Base of the margins beside the text (line numbers, prompts); knows the text view it draws for.</summary>
    public abstract class AbstractMargin : FrameworkElement, ITextViewConnect
    {
        private TextView textView;

        public TextView TextView
        {
            get => this.textView;
            set
            {
                var old = this.textView;
                this.textView = value;
                this.OnTextViewChanged(old, value);
            }
        }

        void ITextViewConnect.AddToTextView(TextView textView) => this.TextView = textView;

        void ITextViewConnect.RemoveFromTextView(TextView textView)
        {
            if (this.textView == textView)
            {
                this.TextView = null;
            }
        }

        protected virtual void OnTextViewChanged(TextView oldTextView, TextView newTextView)
        {
            this.InvalidateVisual();
        }
    }
}
