/*
 * Models one CASE branch inside a SWITCH scope, holding its constant list as a string property. It
 * is a scope statement, so a branch can contain statements. A branch with no constants renders as
 * DEFAULT only when it is the last statement of its parent scope.
 */
using System.Linq;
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
    [PythonIdentifier("SwitchCase", "Case")]
    public class SwitchCaseStatement : LanviTixScopeStatement, ICustomIcon, ILanviTixCaseScopeStatement, ILanviTixConditionalEntryStatement
    {
        public string IconName => IconNames.SwitchCaseStatementIcon;

        public LanviTixCaseScopeType CaseType => LanviTixCaseScopeType.Switch;

        public string Constants
        {
            get { return this.GetPropertyValue("Constants", string.Empty); }
            set { this.SetPropertyValue("Constants", value); }
        }

        public override string ToString()
        {
            // Compares by reference against the last child of the parent scope. It is false when
            // there is no parent or no children.
            bool IsLastCase()
            {
                return ParentScope?.Statements?.LastOrDefault() == this;
            }

            // A blank branch that isn't last still renders as "CASE " with nothing after it. Only
            // a blank last branch becomes "DEFAULT".
            if (string.IsNullOrWhiteSpace(Constants) && IsLastCase())
            {
                return "DEFAULT";
            }

            return "CASE " + Constants;
        }

        protected override void OnCreated()
        {
            this.CreateProperty("Constants", "1");
            this.CreateComment();
            Name = "CASE";
            // The property, comment and name are set before the base scope setup runs.
            base.OnCreated();
        }
    }
}
