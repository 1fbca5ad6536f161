using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using BelneVel.Editors.Common;
using System;
using System.Windows.Controls;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Documents
{
  /// <summary>
  ///   Base class for GUI controls which act as DockableWindowContent's.
  /// </summary>
  public class EditorControlBase : ContentControl, IEditorControl, IDisposable, IEditorBehavior, ITextControl
  {
    #region Fields

    private readonly EditorContainer editorContainer;

    private bool disposed;

    #endregion

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="EditorControlBase" /> class.
    /// </summary>
    /// <param name="editorContainer">     The editor container.</param>
    public EditorControlBase([NotNull] EditorContainer editorContainer) : this(editorContainer, false)
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="EditorControlBase" /> class.
    /// </summary>
    /// <param name="editorContainer">     The editor container.</param>
    /// <param name="solutionDependant">   if set to <c>true</c> [solution dependant].</param>
    public EditorControlBase([NotNull] EditorContainer editorContainer, bool solutionDependant)
    {
      // A null container is rejected up front.
      this.editorContainer = editorContainer ?? throw new ArgumentNullException(nameof(editorContainer));

      // The container becomes this control's visible content.
      this.Content = editorContainer;

      this.SolutionDependant = solutionDependant;
    }

    #endregion

    #region Events

    /// <summary>
    ///   Occurs when the modified state of the editor changes.
    /// </summary>
    public event EventHandler IsModifiedChanged
    {
      // Handlers go straight to the container's current editor. While Editor is null, an added
      // handler is dropped without notice.
      add
      {
        var editor = this.editorContainer?.Editor;
        if (editor != null)
        {
          editor.IsModifiedChanged += value;
        }
      }
      remove
      {
        var editor = this.editorContainer?.Editor;
        if (editor != null)
        {
          editor.IsModifiedChanged -= value;
        }
      }
    }

    #endregion

    #region Implementation of IDisposable

    /// <summary>
    ///   Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region Implementation of IEditorControl

    /// <summary>
    ///   Gets a value indicating whether this instance is solution dependant. Defaults to <c>false</c>.
    /// </summary>
    public bool SolutionDependant { get; }

    #endregion

    #region Implementation of ITextEditor

    /// <summary>
    /// Gets a value indicating whether the content was modified since last saved.
    /// </summary>
    /// <value>
    /// <c>true</c> if the content was modified since last saved otherwise <c>false</c>.
    /// </value>
    public bool IsModified
    {
      get
      {
        // On the UI thread, false when there is no editor or the container has no content. From
        // another thread, the value is read synchronously on the UI thread through
        // Dispatcher.Invoke.
        return this.Dispatcher.CheckAccess()
          ? this.editorContainer?.Editor == null || this.editorContainer.Content == null
            ? false
            : this.editorContainer.Editor.IsModified
          : this.Dispatcher
            .Invoke(() => this.IsModified);
      }
    }

    /// <summary>
    /// Notifies this instance that it's content should be declared persistent.
    /// </summary>
    public void NotifyContentPersistent()
    {
      // Does nothing while there is no editor.
      this.editorContainer?.Editor?.NotifyContentPersistent();
    }

    #endregion

    #region Implementation of ITextControl

    /// <summary>
    /// Gets the text content of the editor.
    /// </summary>
    /// <returns>The text content of the editor.</returns>
    public string Text
    {
      // Empty string without an editor. The setter needs an editor.
      get => this.Editor?.GetText() ?? string.Empty;
      set => this.Editor.SetText(value);
    }

    /// <inheritdoc />
    /// <summary>
    /// Gets the caret position within the document.
    /// </summary>
    /// <returns>Cursor position within the document</returns>
    public int CaretOffset => this.Editor != null ? this.Editor.CaretOffset : 0;

    /// <summary>
    /// Gets the content of the editor as interface instance. This may be <em>NULL</em> if <see cref="T:BelneVel.AtomsServices.Interfaces.IEditorBehavior" /> is not implemented.
    /// </summary>
    /// <value>The content.</value>
    public LandaliaTextEditor Editor => this.editorContainer?.Editor;

    #endregion

    #region Methods

    /// <summary>
    /// Runs only for disposing, and only once, because of the disposed flag. The container's
    /// content is cleared before the container is disposed.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Check to see if Dispose has already been called.
        if (this.disposed)
        {
          return;
        }

        this.disposed = true;

        // Dispose managed resources.
        if (this.editorContainer != null)
        {
          this.editorContainer.Content = null;
          this.editorContainer.Dispose();
        }
      }
    }

    #endregion
  }
}
