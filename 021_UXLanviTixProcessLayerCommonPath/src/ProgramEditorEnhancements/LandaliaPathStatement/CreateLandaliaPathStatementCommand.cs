/*
 * Defines the program-editor command that inserts a LandaliaPathStatement and starts teaching its
 * path at once; it is enabled only when both the base command and IsEnabledHelper allow it.
 */
using LanviTix.ProgrammingCore;
using LanviTix.Utils.Utilities;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UXAddOn.ProcessLayer.Utilities;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement
{
    [CommandLocation("Path", 450)]
    public class CreateLandaliaPathStatementCommand :
        global::LanviTix.Programming.Statements.Commands.CreateStatementCommand<global::UX.LanviTix.ProcessLayer.Common.Path
            .ProgramEditorEnhancements.LandaliaPathStatement.LandaliaPathStatement>
    {
        /// <summary>
        /// Passes the command id, Resources.Path for both text arguments, and an absolute icon path
        /// resolved from this type and the relative SVG path.
        /// </summary>
        public CreateLandaliaPathStatementCommand() : 
            base("CreateLandaliaPathStatementCommand", 
                Resources.Path, 
                Resources.Path, 
                PathHelper.GetIconPathAbsolute(typeof(CreateLandaliaPathStatementCommand),
                    "Statement/sPathTeachStatement.svg"))
        {
        }

        public override bool CanExecute()
        {
            return base.CanExecute() && (IsEnabledHelper.CheckIsEnabled());
        }
        
        protected override void OnStatementCreated(global::UX.LanviTix.ProcessLayer.Common.Path
            .ProgramEditorEnhancements.LandaliaPathStatement.LandaliaPathStatement statement)
        {
            base.OnStatementCreated(statement);
            // The new statement goes straight into teach mode; the null-conditional call skips
            // this when no statement was created.
            statement?.TeachPath();
        }
    }
}
