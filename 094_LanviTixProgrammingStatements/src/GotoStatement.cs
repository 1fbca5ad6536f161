/*
 * Represents a GOTO statement whose target is the stored Label text, rendered as "GOTO" followed
 * by that text.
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
  [PythonIdentifier("Goto")]
  public class GotoStatement : LanviTixStatement, ICustomIcon
  {
    public string IconName { get { return IconNames.GotoStatementIcon; } }

    public string Label
    {
      get { return this.GetPropertyValue("Label", string.Empty); }
      set { this.SetPropertyValue("Label", value); }
    }

    public override string ToString()
    {
      return $"GOTO {Label}";
    }

    protected override void OnCreated()
    {
      // A new statement reads "GOTO LABEL". The getter's empty fallback would instead give "GOTO "
      // with a trailing space.
      this.CreateProperty("Label", "LABEL");
      this.CreateComment();
      Name = Properties.Resources.GotoCommand;
      base.OnCreated();
    }
  }
}
