/*
 * Represents an EXIT statement that is registered under two Python identifiers and renders as
 * fixed text.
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
  [PythonIdentifier("Exit", "Break")]
  public class ExitStatement : LanviTixStatement, ICustomIcon
  {
    public string IconName { get { return IconNames.ExitStatementIcon; } }

    public override string ToString()
    {
      return "EXIT";
    }

    /// <summary>
    /// Creates no comment property; it only sets the display name before base.OnCreated runs.
    /// </summary>
    protected override void OnCreated()
    {
      Name = Properties.Resources.Exit;
      base.OnCreated();
    }
  }
}
