// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System.Collections.Generic;
using System.Drawing;
using Syncfusion.Windows.Forms.Edit.Enums;

namespace Syncfusion.Windows.Forms.Edit.Interfaces
{
    /// <summary>
    /// A place in the text: one-based line, one-based column (Position) and the character offset
    /// counting each line break as two characters.
    /// </summary>
    public interface IParsePoint
    {
        int Line { get; }

        int Position { get; }

        long Offset { get; }
    }

    /// <summary>
    /// A token of a line: a run of word characters, a run of white space or one other character.
    /// </summary>
    public interface ILexem
    {
        int Column { get; }

        int Length { get; }

        string Text { get; }
    }

    public interface IRenderedLexem : ILexem
    {
    }

    public interface ILexemLine
    {
        int LineLength { get; }

        IList<IRenderedLexem> LineLexems { get; }

        /// <summary>
        /// The lexem covering the one-based column, or null.
        /// </summary>
        ILexem FindLexemByColumn(int column);
    }

    public interface ISnippetFormat
    {
        string Name { get; }

        Font Font { get; set; }

        Color FontColor { get; }

        Color LineColor { get; }

        UnderlineStyle UnderlineStyle { get; }

        UnderlineWeight UnderlineWeight { get; }
    }

    public interface IFormatManager
    {
        ISnippetFormat this[int index] { get; }
    }

    public interface IContextChoiceItem
    {
        string Text { get; }

        string ToolTip { get; }

        Image Image { get; set; }
    }

    /// <summary>
    /// The completion list while it is being filled and shown.
    /// </summary>
    public interface IContextChoiceController
    {
        /// <summary>
        /// The punctuation lexem just left of the caret, or null.
        /// </summary>
        ILexem Dropper { get; }

        /// <summary>
        /// The last non-blank lexem before the dropper, or null.
        /// </summary>
        ILexem LexemBeforeDropper { get; }

        Size FormSize { get; set; }

        ContextChoiceImages Images { get; }

        ContextChoiceItems Items { get; }

        bool UseAutocomplete { get; set; }
    }

    public class ContextChoiceImages
    {
        private readonly Dictionary<string, Image> images = new Dictionary<string, Image>();

        public void AddImage(string name, Image image)
        {
            this.images[name] = image;
        }

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public Image this[string name]
        {
            get
            {
                this.images.TryGetValue(name, out Image image);
                return image;
            }
        }
    }

    public class ContextChoiceItems : List<IContextChoiceItem>
    {
        public IContextChoiceItem Add(string text, string toolTip)
        {
            var item = new ContextChoiceItem(text, toolTip);
            this.Add(item);
            return item;
        }

        private class ContextChoiceItem : IContextChoiceItem
        {
            public ContextChoiceItem(string text, string toolTip)
            {
                this.Text = text;
                this.ToolTip = toolTip;
            }

            public string Text { get; }

            public string ToolTip { get; }

            public Image Image { get; set; }

            public override string ToString() => this.Text;
        }
    }
}
