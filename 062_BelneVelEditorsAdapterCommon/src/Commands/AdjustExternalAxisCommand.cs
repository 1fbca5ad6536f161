/*
 * Provides the KRL editor command that adjusts external axis values on the movement statements
 * selected in the editor. GetCommandState enables it only when the current editor is a KrlEditor
 * whose selection service reports at least one movement statement. OnExecute checks the current
 * module, editor and selection service again, then wraps the selected movements in an
 * adjust-external-axis job. It runs the job through a JobExecutor that is created on first use and
 * shared by later runs, and it disposes the job as soon as Execute returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.EditorsAdapter.Common.KrlModifications;
using BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    using KrlEditor = BelneVel.Editors.Krl.KrlEditor;

    [UsedImplicitly]
    public class AdjustExternalAxisCommand : KrlBlockCommand
    {
        /// <summary>
        /// Backing field for JobExecutor; it stays null until the property is first read.
        /// </summary>
        private JobExecutor modificationManager;

        public AdjustExternalAxisCommand(IUIFramework2 uiFramework2, IKrlModelManager krlModelManager, IRefactoringManager refactoringManager)
            : base(uiFramework2, krlModelManager, refactoringManager)
        {
            OriginalName = "KrlEditor.AdjustExternalAxis";
        }

        [UsedImplicitly]
        public JobExecutor JobExecutor => modificationManager ?? (modificationManager = new JobExecutor());

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            KrlEditor editor = CurrentEditor as KrlEditor;

            if (editor == null)
            {
                return CommandStates.Disabled;
            }

            ISelectedStatements selectedStatements = editor.GetService<ISelectedStatements>();

            if (selectedStatements == null)
            {
                return CommandStates.Disabled;
            }

            // The command stays disabled unless the selection holds at least one movement
            // statement, because the job has nothing else to work on.
            if (!selectedStatements.Contains<IKrlMovementStatement>())
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            IKrlModule module = CurrentModule;

            if (module == null)
            {
                return;
            }

            LandaliaTextEditor editor = CurrentEditor;

            if (editor == null)
            {
                return;
            }

            ISelectedStatements selectedStatements = editor.GetService<ISelectedStatements>();

            if (selectedStatements == null)
            {
                return;
            }

            // When the selection yields no movement list, execution ends here without creating a
            // job.
            if (selectedStatements.TryGet(out IList<IKrlMovementStatement> movements))
            {
                // The item factory receives the selected movements and the current dispatcher; the
                // using block disposes the job after Execute, also when Execute throws.
                using (AdjustExternalAxisJob job = new AdjustExternalAxisJob(
                    new AdjustExternalAxisItemFactory(movements, DispatcherProxy.Current),
                    new AdjustExternalAxisOptions(),
                    RefactoringManager))
                {
                    JobExecutor.Execute(job);
                }
            }
        }
    }
}
