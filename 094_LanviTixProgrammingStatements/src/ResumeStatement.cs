/*
 * Represents a parameterless resume statement. It creates no properties, sets its display name
 * from resources before the base OnCreated runs, and always renders as "RESUME".
 */
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Resume")]
    public class ResumeStatement : ProgrammingCore.Statements.LanviTixStatement, ProgrammingCore.ICustomIcon
    {
        public string IconName => Icons.IconNames.ResumeStatementIcon;

        public override string ToString()
        {
            return "RESUME";
        }

        protected override void OnCreated()
        {
            Name = Resources.Resume;
            base.OnCreated();
        }
    }
}
