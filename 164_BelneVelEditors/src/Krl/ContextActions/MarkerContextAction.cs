/*
 * Wraps one quick-fix resolution as a context action, taking its id, title and priority from the
 * resolution and running it through the resolver that produced it. Execute turns a false result or
 * an exception into an error shown through the editor context, and it logs only unexpected
 * exceptions. Child resolutions become nested actions that share the same resolver and image.
 */
using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Krl.ContextActions
{
    using Resources = BelneVel.Editors.Properties.Resources;
    internal class MarkerContextAction : ContextActionBase
    {
        private Resolution resolution;

        private IQuickFixResolver solver;

        public MarkerContextAction(IQuickFixResolver solver, Resolution resolution, object image = null)
            : base(resolution.Id, resolution.Text, image)
        {
            this.solver = solver;
            this.resolution = resolution;
        }

        public override int Priority => resolution.Priority;

        public override void Execute(EditorContext context)
        {
            try
            {
                // A false result from Solve means the resolution did not apply, and the generic
                // refactoring-failed message is shown.
                if (!solver.Solve(resolution))
                {
                    context.ShowError(Resources.RefactoringFailed);
                }
            }
            catch (ContextActionException ex)
            {
                // Messages from the two expected exception types are shown as they are, while any
                // other exception is logged and replaced by the generic message.
                context.ShowError(ex.Message);
            }
            catch (RefactoringException ex)
            {
                context.ShowError(ex.Message);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                context.ShowError(Resources.RefactoringFailed);
            }
        }

        public override IEnumerable<IContextAction> GetChildActions(EditorContext context)
        {
            foreach (var childResolution in resolution.ChildResolutions)
            {
                // The resolver and the image are passed to every child, so children run through
                // the same resolver as their parent.
                yield return new MarkerContextAction(solver, childResolution, Image);
            }
        }

        public override void Reset()
        {
            // After Reset both references are null, so the action must not be executed or expanded
            // again.
            resolution = null;
            solver = null;
        }
    }
}
