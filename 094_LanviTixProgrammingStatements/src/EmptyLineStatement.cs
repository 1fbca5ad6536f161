/*
 * A comment-only line whose text is its stored Comment property. ToString renders it as a comment
 * line, or as a hint when no comment is set.
 */
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using Properties = LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements
{
  using Icons;

  [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
  [PythonIdentifier("EmptyLine", "Comment")]
  public class EmptyLineStatement : LanviTixStatement, ICustomIcon
  {
    public string IconName { get { return IconNames.CommentStatementIcon; } }

    public string Comment
    {
      get { return this.GetPropertyValue("Comment", string.Empty); }
      set { this.SetPropertyValue("Comment", value); }
    }

    public override string ToString()
    {
        // A null, empty or whitespace-only comment shows the UnsetHint resource. Otherwise a
        // semicolon is put in front, so "home" becomes ";home".
        return string.IsNullOrWhiteSpace(Comment) ? Properties.Resources.UnsetHint : ";" + Comment;
    }

    protected override void OnCreated()
    {
      this.CreateComment();
      Name = Properties.Resources.CommentDisplayName;
      base.OnCreated();
    }
  }
}
