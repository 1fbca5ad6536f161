/*
 * Defines a jump label whose name is rendered with a colon after it, so the created default reads
 * "Label:".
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
  [PythonIdentifier("GotoLabel", "Label")]
  public class GotoLabelStatement : LanviTixStatement, ICustomIcon
  {
    public string IconName { get { return IconNames.GotoLabelStatementIcon; } }

    public string LabelName
    {
      get { return this.GetPropertyValue("LabelName", "Label"); }
      set { this.SetPropertyValue("LabelName", value); }
    }

    public override string ToString()
    {
      return $"{LabelName}:";
    }

    protected override void OnCreated()
    {
      // The stored default matches the getter's fallback, so the text is the same whether or not
      // the property exists.
      this.CreateProperty("LabelName", "Label");
      this.CreateComment();
      Name = Properties.Resources.GotoLabelCommand;
      base.OnCreated();
    }
  }
}
