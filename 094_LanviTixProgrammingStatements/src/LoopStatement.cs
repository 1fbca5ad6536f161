/*
 * Models a LOOP scope whose body is its child statements. It renders as "LOOP", sets the IsLoop
 * flag, and adds one comment property for the opening line and one for the closing line.
 */
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Loop")]
    /// <summary>
    /// Loop scope ---- End
    /// </summary>
    public class LoopStatement : LanviTixScopeStatement, ICustomIcon
    {
        public string IconName
        {
            get { return IconNames.LoopStatementIcon; }
        }

        public override string ToString()
        {
            return "LOOP";
        }

        protected override void OnCreated()
        {
            base.OnCreated();

            // Default comment for the LOOP line itself.
            CreateComment();
            // Separate comment stored under EndLoopComment, for the line that closes the loop.
            CreateComment("EndLoopComment");

            IsLoop = true;
            Name = Properties.Resources.LoopDescription;
        }
    }
}
