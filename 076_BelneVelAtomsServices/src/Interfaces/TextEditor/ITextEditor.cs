namespace BelneVel.AtomsServices.Interfaces.TextEditor 
{
    /// <summary>
    /// Defines the basic functionality of a text editor control.
    /// </summary>
    public interface ITextEditor
    {
        /// <summary>
        /// Gets whether the Cut action is available
        /// </summary>
        /// <value>True, if the Cut action is available; otherwise false.</value>
        bool CanCut { get; }

        /// <summary>
        /// Gets whether the Comment action is available
        /// </summary>
        /// <value>True, if the Comment action is available; otherwise false.</value>
        bool CanComment { get; }

        /// <summary>
        /// Gets whether the Delete action is available
        /// </summary>
        /// <value>True, if the Delete action is available; otherwise false.</value>
        bool CanDelete { get; }

        /// <summary>
        /// Gets whether the Uncomment action is available
        /// </summary>
        /// <value>True, if the Uncomment action is available; otherwise false.</value>
        bool CanUncomment { get; }

        /// <summary>
        /// Gets whether the Paste action is available.
        /// </summary>
        /// <value>True, if the Paste action is available; otherwise false.</value>
        bool CanPaste { get; }

        /// <summary>
        /// Gets whether the Redo action is available.
        /// </summary>
        /// <value>True, if the Redo action is available; otherwise false.</value>
        bool CanRedo { get; }

        /// <summary>
        /// Gets whether the Undo action is available.
        /// </summary>
        /// <value>True, if the Undo action is available; otherwise false.</value>
        bool CanUndo { get; }
        
        /// <summary>
        /// Gets whether the Snippet action is available.
        /// </summary>
        /// <value>True, if the Snippet action is available; otherwise false.</value>
        bool CanInsertSnippet { get; }

        /// <summary>
        /// Gets whether the Format action is available.
        /// </summary>
        /// <value>True, if the Format action is available; otherwise false.</value>
        bool CanFormat { get; }

        /// <summary>
        /// Gets and sets the current caret offset within the editor.
        /// </summary>
        /// <value>The offset position.</value>
        int CaretOffset { get; set; }

        /// <summary>
        /// Gets the boolean value of if the document has foldings or not.
        /// </summary>
        /// <value>True if the document has foldings, false otherwise.</value>
        bool HasFolds { get; }

        /// <summary>
        /// Gets and sets selection length.
        /// </summary>
        /// <value>The selection length.</value>
        int SelectionLength { get; set; }

        /// <summary>
        /// Gets and sets selection start.
        /// </summary>
        /// <value>The selection start.</value>
        int SelectionStart { get; set; }

        /// <summary>
        /// Gets or sets the text in the editor.
        /// </summary>
        /// <value>
        /// The editor text.
        /// </value>
        string Text { get; set; }

        /// <summary>
        /// Gets the underlying <see cref="ITextDocument"/> in the editor.
        /// </summary>
        ITextDocument TextDocument { get; }

        /// <summary>
        /// Perform the Cut action in the editor.
        /// </summary>
        void Cut();

        /// <summary>
        /// Perform the Copy action in the text editor.
        /// </summary>
        void Copy();

        /// <summary>
        /// Perform the Comment action in the editor.
        /// </summary>
        void Comment();

        /// <summary>
        /// Perform the Delete action in the editor.
        /// </summary>
        void Remove(int offset, int lentgh);

        /// <summary>
        /// Perform the UnComment action in the editor.
        /// </summary>
        void Uncomment();

        /// <summary>
        /// Perfrom the Paste action in the editor.
        /// </summary>
        void Paste();

        /// <summary>
        /// Perform the Redo action in the editor.
        /// </summary>
        bool Redo();

        /// <summary>
        /// Perform the Undo action in the editor.
        /// </summary>
        bool Undo();

        /// <summary>
        /// Perform the Snippet action in the editor.
        /// </summary>
        void ShowSnippets();

        /// <summary>
        /// Collapses all foldings in the document.
        /// </summary>
        void CollapseAllFoldings();

        /// <summary>
        /// Expands all foldings in the document.
        /// </summary>
        void ExpandAllFoldings();

        /// <summary>
        /// Performs an indentation on the document text.
        /// </summary>
        void Format();
    }
}
