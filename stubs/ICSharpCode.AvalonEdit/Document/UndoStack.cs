// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>The changes of a document, grouped into steps that can be undone and redone.</summary>
    public sealed class UndoStack : INotifyPropertyChanged
    {
        private readonly List<List<KeyValuePair<TextDocument, DocumentChangeEventArgs>>> undo = new List<List<KeyValuePair<TextDocument, DocumentChangeEventArgs>>>();
        private readonly List<List<KeyValuePair<TextDocument, DocumentChangeEventArgs>>> redo = new List<List<KeyValuePair<TextDocument, DocumentChangeEventArgs>>>();
        private List<KeyValuePair<TextDocument, DocumentChangeEventArgs>> openGroup;
        private int groupNesting;
        private bool applying;
        private int originalPosition;
        private bool originalLost;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool CanUndo => this.undo.Count > 0 && this.groupNesting == 0;

        public bool CanRedo => this.redo.Count > 0 && this.groupNesting == 0;

        /// <summary>True while the document is as it was when last marked as the original file.</summary>
        public bool IsOriginalFile => !this.originalLost && this.originalPosition == this.undo.Count;

        public void MarkAsOriginalFile()
        {
            this.originalPosition = this.undo.Count;
            this.originalLost = false;
            this.OnPropertyChanged(nameof(this.IsOriginalFile));
        }

        public void DiscardOriginalFileMarker()
        {
            this.originalLost = true;
            this.OnPropertyChanged(nameof(this.IsOriginalFile));
        }

        public void StartUndoGroup()
        {
            if (this.groupNesting++ == 0)
                this.openGroup = new List<KeyValuePair<TextDocument, DocumentChangeEventArgs>>();
        }

        /// <summary>Opens an undo group; the descriptor names it (an inner group is merged into the open one).</summary>
        public void StartUndoGroup(object groupDescriptor)
        {
            this.StartUndoGroup();
        }

        public void EndUndoGroup()
        {
            if (this.groupNesting == 0)
                throw new InvalidOperationException("There are no open undo groups");
            if (--this.groupNesting == 0)
            {
                List<KeyValuePair<TextDocument, DocumentChangeEventArgs>> group = this.openGroup;
                this.openGroup = null;
                if (group.Count > 0)
                    this.PushGroup(group);
            }
        }

        public void Undo()
        {
            // This stub returns quietly while an undo group is open, because CanUndo is false
            // then. AvalonEdit's Undo throws InvalidOperationException inside a group.
            if (!this.CanUndo)
                return;
            List<KeyValuePair<TextDocument, DocumentChangeEventArgs>> group = this.undo[this.undo.Count - 1];
            this.undo.RemoveAt(this.undo.Count - 1);
            this.Apply(group, true);
            this.redo.Add(group);
            this.OnChanged();
        }

        public void Redo()
        {
            // As with Undo, an open group makes this stub return where AvalonEdit throws
            // InvalidOperationException.
            if (!this.CanRedo)
                return;
            List<KeyValuePair<TextDocument, DocumentChangeEventArgs>> group = this.redo[this.redo.Count - 1];
            this.redo.RemoveAt(this.redo.Count - 1);
            this.Apply(group, false);
            this.undo.Add(group);
            this.OnChanged();
        }

        public void ClearAll()
        {
            // This stub clears the stacks even while an undo group is open, while AvalonEdit
            // throws InvalidOperationException then.
            this.undo.Clear();
            this.redo.Clear();
            if (this.originalPosition != 0)
                this.originalLost = true;
            this.originalPosition = 0;
            this.OnChanged();
        }

        internal void Push(TextDocument document, DocumentChangeEventArgs change)
        {
            if (this.applying)
                return;
            var entry = new KeyValuePair<TextDocument, DocumentChangeEventArgs>(document, change);
            if (this.openGroup != null)
            {
                this.openGroup.Add(entry);
                return;
            }
            this.PushGroup(new List<KeyValuePair<TextDocument, DocumentChangeEventArgs>> { entry });
        }

        private void PushGroup(List<KeyValuePair<TextDocument, DocumentChangeEventArgs>> group)
        {
            if (this.originalPosition > this.undo.Count)
                this.originalLost = true;
            this.undo.Add(group);
            this.redo.Clear();
            this.OnChanged();
        }

        private void Apply(List<KeyValuePair<TextDocument, DocumentChangeEventArgs>> group, bool backwards)
        {
            this.applying = true;
            try
            {
                if (backwards)
                {
                    for (int i = group.Count - 1; i >= 0; i--)
                        group[i].Key.ApplyChange(group[i].Value.Invert(), false);
                }
                else
                {
                    foreach (KeyValuePair<TextDocument, DocumentChangeEventArgs> entry in group)
                        entry.Key.ApplyChange(entry.Value, false);
                }
            }
            finally
            {
                this.applying = false;
            }
        }

        private void OnChanged()
        {
            this.OnPropertyChanged(nameof(this.CanUndo));
            this.OnPropertyChanged(nameof(this.CanRedo));
            this.OnPropertyChanged(nameof(this.IsOriginalFile));
        }

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
