// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Edit.Enums;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit
{
    public delegate void BookmarkPaintEventHandler(object sender, BookmarkPaintEventArgs e);

    public delegate void ContextChoiceEventHandler(IContextChoiceController controller);

    public delegate void ContextChoiceCloseEventHandler(IContextChoiceController controller, DialogResult result);

    public delegate void ContextChoiceItemSelectedEventHandler(IContextChoiceController controller, ContextChoiceItemSelectedEventArgs e);

    public class BookmarkPaintEventArgs : EventArgs
    {
        internal BookmarkPaintEventArgs(Graphics graphics, Rectangle clipRectangle, int lineNumber)
        {
            this.Graphics = graphics;
            this.ClipRectangle = clipRectangle;
            this.LineNumber = lineNumber;
        }

        public Graphics Graphics { get; }

        public Rectangle ClipRectangle { get; }

        public int LineNumber { get; }
    }

    /// <summary>
    /// Asks for the tooltip text at a point of the view; an empty text shows none.
    /// </summary>
    public class UpdateTooltipEventArgs : EventArgs
    {
        internal UpdateTooltipEventArgs(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public int X { get; }

        public int Y { get; }

        public string Text { get; set; } = string.Empty;
    }

    public class IndicatorClickEventArgs : EventArgs
    {
        internal IndicatorClickEventArgs(int lineIndex)
        {
            this.LineIndex = lineIndex;
        }

        /// <summary>
        /// One-based line clicked.
        /// </summary>
        public int LineIndex { get; }
    }

    public class StreamCloseEventArgs : EventArgs
    {
        public SaveChangesAction Action { get; set; } = SaveChangesAction.Cancel;
    }

    public class ContextChoiceItemSelectedEventArgs : EventArgs
    {
        internal ContextChoiceItemSelectedEventArgs(IContextChoiceItem item)
        {
            this.SelectedItem = item;
        }

        public IContextChoiceItem SelectedItem { get; }
    }

    public class ContextPromptCloseEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The parameter prompts shown after an opening bracket; handlers add prompts on open and move
    /// the highlighted parameter on update.
    /// </summary>
    public class ContextPromptUpdateEventArgs : EventArgs
    {
        internal ContextPromptUpdateEventArgs(ILexem dropper, ILexem lexemBeforeDropper, ContextPromptList list)
        {
            this.Dropper = dropper;
            this.LexemBeforeDropper = lexemBeforeDropper;
            this.List = list;
        }

        public ILexem Dropper { get; }

        public ILexem LexemBeforeDropper { get; }

        public ContextPromptList List { get; }

        public ContextPromptItem AddPrompt(string topic, string description)
        {
            var item = new ContextPromptItem(topic, description);
            this.List.Add(item);
            this.List.SelectedItem = this.List.SelectedItem ?? item;
            return item;
        }
    }

    public class ContextPromptList : List<ContextPromptItem>
    {
        public ContextPromptItem SelectedItem { get; set; }
    }

    public class ContextPromptItem
    {
        internal ContextPromptItem(string topic, string description)
        {
            this.Topic = topic;
            this.Description = description;
        }

        public string Topic { get; }

        public string Description { get; }

        public BoldedItemCollection BoldedItems { get; } = new BoldedItemCollection();

        /// <summary>
        /// The topic with the selected parameter's description below it.
        /// </summary>
        internal string DisplayText => this.BoldedItems.SelectedItem == null ? this.Topic + "\n" + this.Description : this.Topic + "\n" + this.BoldedItems.SelectedItem.Description;
    }

    /// <summary>
    /// Parts of a prompt topic that stand for parameters (the stand-in keeps their descriptions and bolds nothing).
    /// </summary>
    public class BoldedItemCollection : List<BoldedItem>
    {
        public BoldedItem SelectedItem { get; set; }

        /// <summary>
        /// The start and length arguments are ignored and only the description is stored, so no
        /// part of the topic is marked for bolding in this stub; the library uses start and length
        /// to mark the characters of the topic that it bolds.
        /// </summary>
        public BoldedItem Add(int start, int length, string description)
        {
            var item = new BoldedItem(description);
            this.Add(item);
            return item;
        }
    }

    public class BoldedItem
    {
        internal BoldedItem(string description)
        {
            this.Description = description;
        }

        public string Description { get; }
    }

    /// <summary>
    /// Maps key combinations to editing actions of the view.
    /// </summary>
    public class KeyBinder
    {
        private readonly Dictionary<Keys, Action<FileEditControl>> bindings = new Dictionary<Keys, Action<FileEditControl>>
        {
            { Keys.Control | Keys.A, v => v.SelectAllText() },
            { Keys.Control | Keys.C, v => v.CopySelection() },
            { Keys.Control | Keys.Insert, v => v.CopySelection() },
            { Keys.Control | Keys.X, v => v.CutSelection() },
            { Keys.Shift | Keys.Delete, v => v.CutSelection() },
            { Keys.Control | Keys.V, v => v.PasteText() },
            { Keys.Shift | Keys.Insert, v => v.PasteText() },
            { Keys.Control | Keys.Z, v => v.Owner.Undo() },
            { Keys.Control | Keys.Y, v => v.Owner.Redo() },
        };

        public void RemoveBinding(Keys keys)
        {
            this.bindings.Remove(keys);
        }

        internal bool Execute(Keys keys, FileEditControl view)
        {
            if (this.bindings.TryGetValue(keys, out Action<FileEditControl> action))
            {
                action(view);
                return true;
            }

            return false;
        }
    }
}
