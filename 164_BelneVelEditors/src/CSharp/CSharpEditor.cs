using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Highlighting;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;

namespace BelneVel.Editors.CSharp
{
  /// <summary>
  /// Defines a editor class for C#
  /// </summary>
  public class CSharpEditor : Editors.Common.LandaliaTextEditor
  {
    /// <summary>
    /// Registers the C# highlighting for the .cs and .csx extensions
    /// </summary>
    static CSharpEditor()
    {
      // Re-registers the built-in C# definition under its own name with .csx added, so .csx files
      // get the same highlighting. When no definition exists for .cs, nothing is registered.
      var highlighting = HighlightingManager.Instance.GetDefinitionByExtension(".cs");
      if (highlighting == null)
      {
        return;
      }

      HighlightingManager.Instance.RegisterHighlighting(highlighting.Name, new[] { ".cs", ".csx" }, highlighting);
    }

    /// <summary>
    /// Creates a new instance of CSharpEditor.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    public CSharpEditor(string filePath)
      : base(filePath)
    {
    }

    /// <summary>
    /// Creates a new instance of CSharpEditor.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="environment">EditorEnvironment that should be used</param>
    public CSharpEditor(string filePath, IEditorEnvironment environment)
        : base(filePath, environment)
    {
    }

    protected override bool CanCommentOverride
    {
      get { return true; }
    }

    protected override bool CanUncommentOverride
    {
      get { return true; }
    }

    protected override IEnumerable<string> ContextMenuNames
    {
      get
      {
        yield return "BelneVel.TextEditor";
        yield return "BelneVel.CSharpEditor";
      }
    }

    public override void Comment()
    {
      // With no selection, only the caret line gets the "//" marker. Otherwise the whole selection
      // is commented.
      var commenter = new CodeCommenter(CommentMode.BeginOfText) { CommentMarker = "//" };
      if (this.SelectionLength == 0)
      {
        commenter.CommentLine(this, this.Document.GetLineByOffset(this.CaretOffset));
      }
      else
      {
        commenter.CommentSelection(this);
      }
    }

    public override void Uncomment()
    {
      // Uses the same marker and mode as Comment, so text commented there can be uncommented here.
      var commenter = new CodeCommenter(CommentMode.BeginOfText) { CommentMarker = "//" };
      if (this.SelectionLength == 0)
      {
        commenter.UncommentLine(this, this.Document.GetLineByOffset(this.CaretOffset));
      }
      else
      {
        commenter.UncommentSelection(this);
      }
    }

  }
}
