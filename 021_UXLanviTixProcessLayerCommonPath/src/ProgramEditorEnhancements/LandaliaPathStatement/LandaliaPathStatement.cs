/*
 * A path statement that owns an OriginalPath store for its taught geometry and hands itself to the
 * IoC-resolved IPathRayTeachAction when teaching starts. ClearPath relies on OriginalPath being
 * set, which SetStatement does. OnRemove cancels a running teach action bound to this statement,
 * so the action does not keep editing a removed statement. ClearPath empties both the child
 * statements and the stored original data, then asks for a redraw.
 */
using System;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.CustomScopePathStatement;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using LanviTix.ProgrammingCore;
using LanviTix.Utils.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement
{
    public class LandaliaPathStatement : CustomScopePathStatement, ILandaliaPathStatement, ICustomIcon
    {
        public LandaliaPathStatement()
        {
        }
        
        public event EventHandler SelectCurveCompletedEvent;

        protected override string StatementNameForDescription => "Path";

        public virtual string IconName =>
            PathHelper.GetIconPathAbsolute(GetType(), "Statement/sPathTeachStatement.svg");


        public static readonly string CLEARCURVE = "Clear Curve";
        public static readonly string SELECTCURVE = "Select Curve";

        public void ClearPath()
        {
            ClearStatements();
            OriginalPath.ClearData();
            IoC.Get<IRenderService>()?.RequestRender();
        }

        public override void TeachPath()
        {
            var commandRegistry = IoC.Get<ICommandRegistry>();
            var pathRayTeachAction = IoC.Get<IPathRayTeachAction>();
            // The action must know its target statement before the command registry starts it;
            // OnRemove later checks that binding through HasStatement.
            pathRayTeachAction.SetStatement(this);
            commandRegistry.StartCommandPanelAction(null, pathRayTeachAction);
        }

        public IOriginalPath OriginalPath { get; set; }

        public void SelectCurveCompleted()
        {
            // Raises SelectCurveCompletedEvent with this statement as sender; nothing happens when
            // there are no subscribers.
            SelectCurveCompletedEvent?.Invoke(this, new EventArgs());
        }

        public override void OnRemove()
        {
            var teachAction = IoC.Get<ICommandRegistry>()?.FindCommandPanelAction<IPathRayTeachAction>();
            if (teachAction != null && teachAction.HasStatement(this))
                teachAction.CancelAction();

            base.OnRemove();
        }

        public override void SetStatement(IStatement statement)
        {
            base.SetStatement(statement);
            // A new OriginalPath is created on each call; its constructor finds or adds the
            // hidden, persistent save property on this statement.
            OriginalPath = new OriginalPath(this);
            UpdateDisplayName();
        }
    }
}
