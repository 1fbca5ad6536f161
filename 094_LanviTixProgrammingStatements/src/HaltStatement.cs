/*
 * Represents a HALT statement that renders as fixed text. When created, it gets a comment property
 * and its display name before the base creation logic runs.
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
  [PythonIdentifier("Halt")]
  public class HaltStatement : LanviTixStatement, ICustomIcon
  {
    public string IconName { get { return IconNames.HaltStatementIcon; } }

    public override string ToString()
    {
      return "HALT";
    }

    protected override void OnCreated()
    {
      this.CreateComment();
      Name = Properties.Resources.Halt;
      base.OnCreated();
    }

  }
}
