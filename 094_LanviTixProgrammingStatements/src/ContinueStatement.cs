/*
 * Represents a CONTINUE statement. It has no settings beyond a comment, renders as fixed text, and
 * needs only a comment property and a display name when created.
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
  [PythonIdentifier("Continue")]
  public class ContinueStatement : LanviTixStatement, ICustomIcon
  {
    public string IconName { get { return IconNames.ContinueStatementIcon; } }

    public override string ToString()
    {
      return "CONTINUE";
    }

    protected override void OnCreated()
    {
      this.CreateComment();
      Name = Properties.Resources.Continue;
      base.OnCreated();
    }

  }
}
