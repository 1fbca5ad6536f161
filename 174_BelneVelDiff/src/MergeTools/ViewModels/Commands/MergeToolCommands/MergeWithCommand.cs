/*
 * Parent "Merge with" menu entry whose submenu lists one merge command per matching external tool.
 * SubCommandInfos is rebuilt from the current selection on each read. A single IExternalFile
 * yields MergeExternalFileWithToolCommand entries. Otherwise a selected file path yields
 * MergeFileInfoWithToolCommand entries, and anything else yields an empty list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;

using Syritia.UIFramework;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands.MergeToolCommands
{
    public class MergeWithCommand : CollectionCommand
    {
        private readonly DiffComponent component;
        private readonly IUIFramework2 uiFramework;

        public MergeWithCommand(DiffComponent component, IUIFramework2 uiFramework)
        {
            OriginalName = "DiffComponent.MergeWith";
            this.component = component;
            this.uiFramework = uiFramework;
        }

        public override IList SubCommandInfos
        {
            get
            {
                var result = new List<CommandInfo>();
                var externalToolService = component.GetServiceSafe<IExternalToolService>();

                var file = GetSelection<IExternalFile>();
                if (file != null)
                {
                    // BCO-added external files get no merge tools, so the submenu stays empty.
                    if (file.Manifest.AdditionType == ExternalFileAdditionType.BCO)
                    {
                        return result;
                    }
                    var extension = ExternalToolsCommandHelper.GetFileName(file);
                    return externalToolService.GetCommands<MergeExternalFileWithToolCommand>(ExternalToolType.Merge, extension).ToList();
                }

                // This point is reached only when the selection is not a single IExternalFile.
                var filePath = ExternalToolsCommandHelper.GetSelectedFilePath(uiFramework);
                if (filePath != null)
                {
                    return externalToolService.GetCommands<MergeFileInfoWithToolCommand>(ExternalToolType.Merge, filePath).ToList();
                }

                return result;
            }
        }

        public T GetSelection<T>()
            where T : class
        {
            // Returns null when the selected object is not a SelectionObject, or when its single
            // selected object is not a T.
            var selectionObject = uiFramework.SelectedObject as SelectionObject;
            return selectionObject == null
                ? null
                : selectionObject.GetSingleSelectedObject() as T;
        }

        /// <summary>
        /// Executing the parent entry throws NotSupportedException; only the subcommands run a
        /// tool.
        /// </summary>
        protected override void OnExecute(object context, params object[] parameters)
        {
            throw new System.NotSupportedException();
        }
    }
}
