/*
 * WPF status bar control that binds to itself and shows caret line, column, offset, selection
 * length and encoding for one editor fixed at construction. Caret moves refresh all four numbers,
 * while selection changes refresh only the selection length, each raising PropertyChanged for the
 * bound strings. Dispose unhooks the editor's events.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using BelneVel.EditorsAdapter.Common.Documents;

namespace BelneVel.EditorsAdapter.Common
{
  /// <summary>
  /// Interaction logic for EditorStatusBar.xaml
  /// </summary>
  public partial class EditorStatusBar : IDisposable, INotifyPropertyChanged
  {
    private readonly DocumentBase document;

    private int column;
    private LandaliaTextEditor landaliaTextEditor;
    private int line;
    private int offset;

    private int selectionLength;

    /// <summary>
    /// This form attaches no editor, so the numbers stay zero and Encoding stays null.
    /// </summary>
    public EditorStatusBar()
    {
      this.InitializeComponent();
      this.DataContext = this;
    }

    public EditorStatusBar(LandaliaTextEditor landaliaTextEditor, DocumentBase document)
      : this()
    {
      // Values show zero until the first caret or selection event arrives, since nothing is read
      // from the editor here.
      landaliaTextEditor.TextArea.Caret.PositionChanged += this.OnCaretPositionChanged;
      landaliaTextEditor.TextArea.SelectionChanged += this.OnSelectionChanged;
      this.landaliaTextEditor = landaliaTextEditor;
      this.document = document;
    }

    #region Implementation of IDisposable

    public void Dispose()
    {
      // A second call, or an instance built without an editor, returns here because the field is
      // cleared after unhooking.
      if (this.landaliaTextEditor == null)
      {
        return;
      }

      this.landaliaTextEditor.TextArea.Caret.PositionChanged -= this.OnCaretPositionChanged;
      this.landaliaTextEditor.TextArea.SelectionChanged -= this.OnSelectionChanged;
      this.landaliaTextEditor = null;
    }

    #endregion

    #region Events

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Properties

    public string Column => $"C {this.column}";

    /// <summary>
    /// Null rather than empty when no document or encoding is present.
    /// </summary>
    public string Encoding => this.document?.Encoding?.EncodingName;

    public string Line => $"L {this.line}";

    public string Offset => $"O {this.offset}";

    public string SelectionLength => $"SEL {this.selectionLength}";

    #endregion

    #region Methods

    [NotifyPropertyChangedInvocator]
    protected virtual void FirePropertyChanged([CallerMemberName] string propertyName = null)
    {
      this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void OnCaretPositionChanged(object sender, EventArgs e)
    {
      this.line = this.landaliaTextEditor.TextArea.Caret.Line;
      this.column = this.landaliaTextEditor.TextArea.Caret.Column;
      this.offset = this.landaliaTextEditor.TextArea.Caret.Offset;
      // Selection length is read here too, so a caret move that ends or changes a selection is
      // reflected.
      this.selectionLength = this.landaliaTextEditor.SelectionLength;
      this.FirePropertyChanged(nameof(this.Column));
      this.FirePropertyChanged(nameof(this.Line));
      this.FirePropertyChanged(nameof(this.Offset));
      this.FirePropertyChanged(nameof(this.SelectionLength));
    }

    private void OnSelectionChanged(object sender, EventArgs e)
    {
      this.selectionLength = this.landaliaTextEditor.SelectionLength;
      this.FirePropertyChanged(nameof(this.SelectionLength));
    }

    #endregion
  }
}
