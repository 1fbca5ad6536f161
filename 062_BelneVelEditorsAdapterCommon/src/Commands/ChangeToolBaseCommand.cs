/*
 * Provides the KRL editor command that changes the tool and base used by the selected movement
 * statements. It is enabled under the same conditions as the external-axis command: a KrlEditor
 * with at least one selected movement statement. OnExecute reads tool and base frames from the
 * module's model. When the module's dat path is an object store path, it also loads project frame
 * data, and any difference between the two sources needs the user's confirmation before anything
 * changes. It then offers every configured tool and base, preselects the first of each, and runs a
 * ChangeToolBaseJob through a lazily created, shared JobExecutor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.EditorsAdapter.Common.KrlModifications;
using BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation;
using BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ToolBaseJob;
using BelneVel.EditorsAdapter.Common.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    using KrlEditor = BelneVel.Editors.Krl.KrlEditor;

    [UsedImplicitly]
    public class ChangeToolBaseCommand : KrlBlockCommand
    {
        private JobExecutor modificationManager;

        public ChangeToolBaseCommand(IUIFramework2 uiFramework2, [NotNull] ITransformationProvider transformationProvider, IKrlModelManager krlModelManager, IRefactoringManager refactoringManager)
            : base(uiFramework2, krlModelManager, refactoringManager)
        {
            if (transformationProvider == null)
            {
                throw new ArgumentNullException(nameof(transformationProvider));
            }

            OriginalName = "KrlEditor.ChangeToolsAndBases";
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

            // This cache built from the module model supplies the tool and base lists and backs
            // the finder; the project data below serves only for the comparison.
            IFrameDataCache configDataCache = new ConfigDatFrameData(module.Model);

            // The consistency check runs only for object store paths; for any other dat path
            // execution goes straight to the job.
            if (PathSwitch.IsObjectStorePath(module.DatPath))
            {
                ProjectFrameData projectDataCache = new ProjectFrameData(module.DatPath);

                if (DataIsInconsistent(configDataCache, projectDataCache))
                {
                    MessageResult mr = editor.EditorEnvironment.GetMessageBox().Show(Resources.InconsistentToolsOrBases,
                        Resources.InconsistentToolsOrBasesHeader, MessageType.Question, MessageButton.OkCancel);

                    // Any answer other than OK, such as Cancel, stops the command before any job
                    // is created.
                    if (mr != MessageResult.Ok)
                    {
                        return;
                    }
                }
            }

            if (selectedStatements.TryGet(out IList<IKrlMovementStatement> movements))
            {
                ChangeToolBaseOptions options = new ChangeToolBaseOptions();
                // The finder wraps the same config cache, so the item factory resolves each
                // movement's tool and base against the data that the options list.
                ToolBaseFinder toolBaseFinder = new ToolBaseFinder(configDataCache);
                ChangeToolBaseItemFactory itemFactory = new ChangeToolBaseItemFactory(movements, toolBaseFinder);

                // Both lists are materialized so that Count and index 0 can be used below without
                // enumerating the cache again.
                options.AvailableTools = configDataCache.GetAllTools().ToList();
                options.AvailableBases = configDataCache.GetAllBases().ToList();

                // Without any tool or base there is nothing to choose from.
                if (options.AvailableTools.Count == 0 || options.AvailableBases.Count == 0)
                {
                    return;
                }

                // Preselects the first tool and base.
                options.UsedTool = options.AvailableTools[0];
                options.UsedBase = options.AvailableBases[0];

                // The using block disposes the job once JobExecutor.Execute returns or throws.
                using (ChangeToolBaseJob job = new ChangeToolBaseJob(itemFactory, options, RefactoringManager))
                {
                    JobExecutor.Execute(job);
                }
            }
        }

        /// <summary>
        /// Returns true at the first difference it finds. It compares the highest tool number, then
        /// the highest base number, then each frame by number using Frame.ValuesAreEqual. For
        /// example, config highest tool 16 against project 15 returns true without comparing any
        /// frame. Because both highest numbers must match before the loops start, the loops walk
        /// the same number range in both sources.
        /// </summary>
        private bool DataIsInconsistent(IFrameDataCache configDataCache, ProjectFrameData projectDataCache)
        {
            if (configDataCache.HighestToolNumber != projectDataCache.HighestToolNumber)
            {
                return true;
            }

            if (configDataCache.HighestBaseNumber != projectDataCache.HighestBaseNumber)
            {
                return true;
            }

            // Tool and base numbers are 1-based with an inclusive upper bound; when the highest
            // number is 0 the loop does not run and that category counts as consistent.
            for (int i = 1; i <= configDataCache.HighestToolNumber; i++)
            {
                ToolBaseData configTool = configDataCache.GetTool(i);
                ToolBaseData projectTool = projectDataCache.GetTool(i);

                if (!Frame.ValuesAreEqual(configTool.Frame, projectTool.Frame))
                {
                    return true;
                }
            }

            for (int i = 1; i <= configDataCache.HighestBaseNumber; i++)
            {
                ToolBaseData configBase = configDataCache.GetBase(i);
                ToolBaseData projectBase = projectDataCache.GetBase(i);

                if (!Frame.ValuesAreEqual(configBase.Frame, projectBase.Frame))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
