// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.ComponentModel;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>The editor's options.</summary>
    [Serializable]
    public class TextEditorOptions : INotifyPropertyChanged
    {
        private int indentationSize = 4;
        private bool convertTabsToSpaces;

        public TextEditorOptions()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Unlike AvalonEdit, whose option setters raise PropertyChanged when a value changes, this
        /// and the other auto-properties in this stub never raise it; only IndentationSize and
        /// ConvertTabsToSpaces do.
        /// </summary>
        public virtual bool ShowSpaces { get; set; }

        public virtual bool ShowTabs { get; set; }

        public virtual bool ShowEndOfLine { get; set; }

        public virtual bool ShowBoxForControlCharacters { get; set; } = true;

        public virtual bool EnableHyperlinks { get; set; } = true;

        public virtual bool EnableEmailHyperlinks { get; set; } = true;

        public virtual bool RequireControlModifierForHyperlinkClick { get; set; } = true;

        public virtual int IndentationSize
        {
            get => this.indentationSize;
            // In this stub, this setter and the ConvertTabsToSpaces setter raise PropertyChanged
            // even when the new value equals the old one, whereas AvalonEdit raises it only on an
            // actual change.
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException(nameof(value), value, "value must be positive");
                this.indentationSize = value;
                this.OnPropertyChanged(nameof(this.IndentationSize));
                this.OnPropertyChanged(nameof(this.IndentationString));
            }
        }

        public virtual bool ConvertTabsToSpaces
        {
            get => this.convertTabsToSpaces;
            set
            {
                this.convertTabsToSpaces = value;
                this.OnPropertyChanged(nameof(this.ConvertTabsToSpaces));
                this.OnPropertyChanged(nameof(this.IndentationString));
            }
        }

        /// <summary>One level of indentation: a tab, or IndentationSize spaces when tabs are converted.</summary>
        public string IndentationString => this.GetIndentationString(1);

        public virtual bool CutCopyWholeLine { get; set; } = true;

        public virtual bool AllowScrollBelowDocument { get; set; }

        public virtual double WordWrapIndentation { get; set; }

        public virtual bool EnableVirtualSpace { get; set; }

        public virtual string GetIndentationString(int column)
        {
            if (column < 1)
                throw new ArgumentOutOfRangeException(nameof(column), column, "Value must be at least 1.");
            int indentationSize = this.IndentationSize;
            if (this.ConvertTabsToSpaces)
                return new string(' ', indentationSize - ((column - 1) % indentationSize));
            return "\t";
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            this.PropertyChanged?.Invoke(this, e);
        }
    }
}
