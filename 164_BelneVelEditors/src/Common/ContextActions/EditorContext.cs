using System;
using System.Collections.Generic;
using BelneVel.Editors.Common.Common;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// The editor state the context actions of one request work on: the editor, the caret and the file,
    /// with the caches (<see cref="IContextActionCache"/>) the actions of the request share.
    /// </summary>
    public class EditorContext
    {
        private readonly Dictionary<Type, IContextActionCache> caches = new Dictionary<Type, IContextActionCache>();

        /// <summary>
        /// Takes the caret position and file of the editor as they are now.
        /// </summary>
        public EditorContext(LandaliaTextEditor editor)
        {
            this.Editor = editor ?? throw new ArgumentNullException(nameof(editor));
            this.CaretOffset = editor.CaretOffset;
            this.CaretLine = editor.TextArea.Caret.Line;
            this.CaretColumn = editor.TextArea.Caret.Column;
            this.Path = editor.FilePath;
        }

        public LandaliaTextEditor Editor { get; }

        public int CaretOffset { get; }

        /// <summary>
        /// 1-based line of the caret.
        /// </summary>
        public int CaretLine { get; }

        /// <summary>
        /// 1-based column of the caret.
        /// </summary>
        public int CaretColumn { get; }

        /// <summary>
        /// Path of the file the editor shows.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// The refactoring manager of the editor's environment (null when it has none).
        /// </summary>
        public IRefactoringManager RefactoringManager => this.Editor.GetService<IRefactoringManager>();

        /// <summary>
        /// The cache of type T for this context, created and initialized on first request.
        /// </summary>
        public T GetCached<T>()
            where T : IContextActionCache, new()
        {
            IContextActionCache cache;
            if (!this.caches.TryGetValue(typeof(T), out cache))
            {
                cache = new T();
                cache.Initialize(this);
                this.caches[typeof(T)] = cache;
            }

            return (T)cache;
        }

        /// <summary>
        /// Shows an error message at the caret of the editor.
        /// </summary>
        public void ShowError(string message)
        {
            InsightMessage.ShowError(this.Editor.TextArea, message);
        }
    }
}
