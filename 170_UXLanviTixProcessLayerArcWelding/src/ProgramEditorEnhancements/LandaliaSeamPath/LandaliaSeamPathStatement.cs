/*
 * Holds the seam path statement used inside the arc-weld scope. Teaching it takes a path ray teach
 * action from the IoC container and binds it to this statement. It gives that action a
 * ScopeSeamPathCreator as its path generator, then starts the action in the command panel through
 * the command registry. The class also supplies its icon and description name.
 */
using Caliburn.Micro;

using LanviTix.Utils.Utilities;

using UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements.PathCreators;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaProcessPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements.LandaliaSeamPath
{
    public class LandaliaSeamPathStatement : LandaliaProcessPathStatement, ILandaliaSeamPathStatement
    {
        public override void TeachPath()
        {
            var commandRegistry = IoC.Get<ICommandRegistry>();
            var pathRayTeachAction = IoC.Get<IPathRayTeachAction>();
            // The statement and the generator are set before the action starts, so positions
            // generated during teaching go to this statement through the seam creator.
            pathRayTeachAction.SetStatement(this);
            pathRayTeachAction.PathGenerator = new ScopeSeamPathCreator(this);

            commandRegistry.StartCommandPanelAction(null, pathRayTeachAction);
        }

        public override string IconName => PathHelper.GetIconPathAbsolute(this.GetType(), "ArcWelding/SeamPath.svg");

        protected override string StatementNameForDescription => "SeamPath";

        public override void SetStatement(IStatement statement)
        {
            base.SetStatement(statement);
        }
    }
}
