/*
 * Shows caret line, column, offset, selection length and document encoding of the focused editor
 * in a panel added to the UI framework's status bar. The constructor creates that panel with this
 * object as its data context, then listens for focus changes of framework windows, and each change
 * looks up the editor of the current window and rebinds to it. While an editor is bound, its caret
 * and selection events refresh the cached numbers and raise PropertyChanged so the panel's
 * bindings re-read the string properties. At most one editor is attached at a time, and the
 * previous one is unhooked first.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BelneVel.EditorsAdapter.Common.EditorHandling;
using JetBrains.Annotations;
using Syritia.UIFramework;
using BelneVel.Editors.Common;
using BelneVel.EditorsAdapter.Common.Documents;
using ICSharpCode.AvalonEdit;
using System.Windows.Forms.Integration;

namespace BelneVel.EditorsAdapter.Common
{
  /// <summary>
  /// Editor statusbar properties implemented using Syritia UIFramework's status bar.
  /// </summary>
  public class AutomationFrameworkStatusBar : INotifyPropertyChanged
  {
    #region Fields

    private readonly IEditorManager editorManager;
    private readonly IUIFramework2 uiFramework;

    /// <summary>
    /// Editor and document currently bound; both are set together in AttachEvents and cleared
    /// together in DetachEvents, and a null editor makes the panel show blank text.
    /// </summary>
    private DocumentBase attachedDocument;
    private LandaliaTextEditor attachedEditor;
    private int column;

    private int line;
    private int offset;

    private int selectionLength;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="AutomationFrameworkStatusBar"/> class.
    /// </summary>
    /// <param name="uiFramework">The ui framework.</param>
    /// <param name="editorManager">The editor manager.</param>
    /// <exception cref="System.ArgumentNullException">uiFramework
    /// or
    /// editorManager</exception>
    public AutomationFrameworkStatusBar([NotNull] IUIFramework2 uiFramework, [NotNull] IEditorManager editorManager)
    {
      if (uiFramework == null)
      {
        throw new ArgumentNullException("uiFramework");
      }

      if (editorManager == null)
      {
        throw new ArgumentNullException("editorManager");
      }

      this.uiFramework = uiFramework;
      this.editorManager = editorManager;

      // Hosts the WPF EditorStatusBarPanel inside the WinForms status bar through an ElementHost
      // 440 pixels wide, and the panel binds to this instance.
      uiFramework.StatusBarPanels.CreatePanel(10).Control = new ElementHost
      {
        Width = 440,
        Child = new EditorStatusBarPanel
        {
          DataContext = this
        }
      };

      // Nothing is attached until the first focus change, so the panel starts empty.
      uiFramework.FocusedFrameworkWindowChanged += this.OnCurrentWindowChanged;
    }

    #region Implementation of INotifyPropertyChanged

    /// <summary>
    ///   Event called when a property is changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Properties

    /// <summary>
    /// Yields text such as "C 12" for caret column 12, or an empty string when no editor is
    /// attached; Line, Offset and SelectionLength follow the same pattern.
    /// </summary>
    public string Column
    {
      get
      {
        if (this.attachedEditor != null)
        {
          return $"C {this.column}";
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// Blank when no document is attached or the document has no encoding.
    /// </summary>
    public string Encoding => this.attachedDocument?.Encoding?.EncodingName ?? "";

    public string Line
    {
      get
      {
        if (this.attachedEditor != null)
        {
          return $"L {this.line}";
        }

        return string.Empty;
      }
    }

    public string Offset
    {
      get
      {
        if (this.attachedEditor != null)
        {
          return $"O {this.offset}";
        }

        return string.Empty;
      }
    }

    public string SelectionLength
    {
      get
      {
        if (this.attachedEditor != null)
        {
          return $"SEL {this.selectionLength}";
        }

        return string.Empty;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Fires the <see cref="PropertyChanged" /> event.
    /// </summary>
    /// <param name="propertyName">String containing name of the property which has been changed.</param>
    [NotifyPropertyChangedInvocator]
    protected virtual void FirePropertyChanged([CallerMemberName] string propertyName = null)
    {
      this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void AttachEvents(LandaliaTextEditor editor, DocumentBase document)
    {
      // A null editor leaves the fields as DetachEvents cleared them, so the passed document is
      // dropped as well.
      if (editor != null)
      {
        this.attachedEditor = editor;
        this.attachedDocument = document;
        this.attachedEditor.TextArea.Caret.PositionChanged += this.OnCaretPositionChanged;
        this.attachedEditor.TextArea.SelectionChanged += this.OnSelectionChanged;
      }
    }

    private void ChangeEditor(LandaliaTextEditor editor, DocumentBase document)
    {
      // Returning early keeps the same editor from being hooked twice when focus moves to another
      // window that resolves to the same editor.
      if (Equals(this.attachedEditor, editor))
      {
        return;
      }

      // Detaching first stops the previous editor's handlers from overwriting the values of the
      // new one.
      this.DetachEvents();

      this.AttachEvents(editor, document);

      this.UpdateEditorProperties();
      this.UpdateDocumentProperties();
    }

    private void DetachEvents()
    {
      if (this.attachedEditor != null)
      {
        this.attachedEditor.TextArea.Caret.PositionChanged -= this.OnCaretPositionChanged;
        this.attachedEditor.TextArea.SelectionChanged -= this.OnSelectionChanged;
        this.attachedEditor = null;
        this.attachedDocument = null;
      }
    }

    private void OnCaretPositionChanged(object sender, EventArgs e)
    {
      this.UpdateEditorProperties();
    }

    private void OnCurrentWindowChanged(object sender, EventArgs e)
    {
      // Resolves the editor control for the framework's current editor; when none is found or no
      // editor is current, null is passed on and the panel is cleared.
      var editor = this.editorManager.GetEditor(this.uiFramework.CurrentEditor);

      this.ChangeEditor(editor?.Control, this.uiFramework.CurrentEditor?.Document as DocumentBase);
    }

    private void OnSelectionChanged(object sender, EventArgs e)
    {
      this.selectionLength = this.attachedEditor.SelectionLength;
      this.FirePropertyChanged(nameof(this.SelectionLength));
    }

    private void UpdateDocumentProperties()
    {
      this.FirePropertyChanged(nameof(this.Encoding));
    }

    /// <summary>
    /// Notifications are raised even with no editor attached, so the panel re-reads the properties
    /// and shows empty strings.
    /// </summary>
    private void UpdateEditorProperties()
    {
      if (this.attachedEditor != null)
      {
        this.line = this.attachedEditor.TextArea.Caret.Line;
        this.column = this.attachedEditor.TextArea.Caret.Column;
        this.offset = this.attachedEditor.TextArea.Caret.Offset;

        this.selectionLength = this.attachedEditor.SelectionLength;
      }

      this.FirePropertyChanged(nameof(this.Column));
      this.FirePropertyChanged(nameof(this.Line));
      this.FirePropertyChanged(nameof(this.Offset));
      this.FirePropertyChanged(nameof(this.SelectionLength));
    }
  }

  #endregion
}
