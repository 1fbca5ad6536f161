// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>One entry of a completion list.</summary>
    public interface ICompletionData
    {
        ImageSource Image { get; }

        string Text { get; }

        object Content { get; }

        object Description { get; }

        double Priority { get; }

        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }

    /// <summary>The list of a completion window, filtered by the typed text.</summary>
    public class CompletionList : Control
    {
        private readonly ObservableCollection<ICompletionData> completionData = new ObservableCollection<ICompletionData>();

        public event EventHandler InsertionRequested;

        public IList<ICompletionData> CompletionData => this.completionData;

        public bool IsFiltering { get; set; } = true;

        public ICompletionData SelectedItem { get; set; }

        /// <summary>Selects the first entry starting with the text (else the first containing it).</summary>
        public void SelectItem(string text)
        {
            text = text ?? string.Empty;
            this.SelectedItem = this.completionData.FirstOrDefault(d => d.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                ?? this.completionData.FirstOrDefault(d => d.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        public void RequestInsertion(EventArgs e)
        {
            this.InsertionRequested?.Invoke(this, e);
        }
    }

    /// <summary>Base of the editor's popup windows; they follow the caret.</summary>
    public class CompletionWindowBase : Window
    {
        public CompletionWindowBase(TextArea textArea)
        {
            this.TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
            this.StartOffset = this.EndOffset = textArea.Caret.Offset;
        }

        public TextArea TextArea { get; }

        public int StartOffset { get; set; }

        public int EndOffset { get; set; }

        public bool CloseAutomatically { get; set; } = true;

        public void SetPosition(TextViewPosition position)
        {
        }
    }

    /// <summary>The completion popup: a list whose chosen entry completes the text from StartOffset to the caret.</summary>
    public class CompletionWindow : CompletionWindowBase
    {
        public CompletionWindow(TextArea textArea)
            : base(textArea)
        {
            this.CompletionList = new CompletionList();
            this.CompletionList.InsertionRequested += this.OnInsertionRequested;
            this.Content = this.CompletionList;
        }

        public CompletionList CompletionList { get; }

        public bool CloseWhenCaretAtBeginning { get; set; }

        private void OnInsertionRequested(object sender, EventArgs e)
        {
            this.EndOffset = Math.Max(this.StartOffset, this.TextArea.Caret.Offset);
            this.Close();
            ICompletionData item = this.CompletionList.SelectedItem;
            item?.Complete(this.TextArea, new AnchorSegment(this.TextArea.Document, this.StartOffset, this.EndOffset - this.StartOffset), e);
        }
    }

    /// <summary>A popup that shows information at the caret.</summary>
    public class InsightWindow : CompletionWindowBase
    {
        public InsightWindow(TextArea textArea)
            : base(textArea)
        {
        }
    }
}
