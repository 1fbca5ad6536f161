/*
 * Provides the editor command that creates an arc-weld statement, listed in the AdditionalMotions
 * location at order 200. The command can run only when the base conditions hold and the arc-weld
 * add-on setting reports enabled. After creation, it builds the inner seam path plus the approach
 * and depart statements, selects the seam path, sets the teach detection-mode property and starts
 * teaching that path.
 */
namespace UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements
{
    using System.Linq;

    using Caliburn.Micro;

    using global::LanviTix.Programming.Statements.Commands;
    using global::LanviTix.ProgrammingCore;

    using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
    using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaProcessPathStatement;
    using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;

    using TelveVo.Create3D;

    [CommandLocation("AdditionalMotions", 200)]
    public class CreateArcWeldStatementCommand : CreateStatementCommand<ArcWeldStatement>
    {
        public CreateArcWeldStatementCommand()
            : base(
                nameof(CreateArcWeldStatementCommand),
                Properties.Resources.ArcWeld,
                Properties.Resources.ArcWeld,
                global::LanviTix.Utils.Utilities.PathHelper.GetIconPathAbsolute(typeof(CreateArcWeldStatementCommand), "ArcWelding/sArcWeld.svg"))
        {
        }

        public override bool CanExecute()
        {
            // CheckIsEnabled is false when no add-on setting is registered, so the command is
            // disabled in that case.
            return base.CanExecute() && UX.LanviTix.ProcessLayer.ArcWelding.Utilities.IsEnabledHelper.CheckIsEnabled();
        }

        protected override void OnStatementCreated(ArcWeldStatement statement)
        {
            base.OnStatementCreated(statement);
            // Base handling runs first; a null statement skips all the setup below.
            if(statement == null) return;

            var landaliaSeamPath = statement.CreateProcessApplicationStatement() as ILandaliaProcessPathStatement;
            statement.CreateApproachStatement();
            statement.CreateDepartStatement();

            var selectionManager = IoC.Get<ISelectionManager>();
            // The null-conditional call skips selection when no selection manager is registered.
            selectionManager?.SetSelection(landaliaSeamPath);
            this.SetDefaultProperty();
            // Selection and the default detection mode are set before this call starts the teach
            // action.
            landaliaSeamPath.TeachPath();
        }

        private void SetDefaultProperty()
        {
            // First throws InvalidOperationException if no teach property key carries the
            // detection-mode name; the value is assigned on the key object itself.
            TeachProperties.Instance.Properties.Keys.First(
                    p => p.Name == Shared.SnapperPropertyNames.DETECTION_MODE)
                .Value = 3;
        }
    }
}
