/*
 * Models a KRL SWITCH block as a scope statement whose selector expression is a string property.
 * ToString shows "SWITCH " followed by the expression, so a new statement reads "SWITCH
 * Expression".
 */
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Switch")]
    public class SwitchStatement : LanviTixScopeStatement, ICustomIcon
    {
        public string IconName => IconNames.SwitchStatementIcon;

        public string Expression
        {
            get { return this.GetPropertyValue(nameof(Expression), string.Empty); }
            set { this.SetPropertyValue(nameof(Expression), value); }
        }

        public override string ToString()
        {
            return "SWITCH " + Expression;
        }

        protected override void OnCreated()
        {
            // The property name comes from nameof, so it stays in step with the Expression
            // accessor.
            this.CreateProperty(nameof(Expression), "Expression");
            this.CreateComment();
            // A second, named comment is created besides the default one and is stored under
            // "EndSwitchComment".
            this.CreateComment("EndSwitchComment");

            Name = "SWITCH";
            base.OnCreated();
        }
    }
}
