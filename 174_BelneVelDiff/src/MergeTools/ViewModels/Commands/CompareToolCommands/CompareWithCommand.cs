/*
 * Parent "Compare with" menu entry whose submenu lists one compare command per matching external
 * tool. The list is rebuilt from the current selection on each read of SubCommandInfos. A single
 * IExternalFile gets CompareExternalFileWithToolCommand entries. Otherwise a selected file path
 * gets CompareFileInfoWithToolCommand entries, and anything else gets an empty list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syritia.UIFramework;

using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands.CompareToolCommands
{
    public class CompareWithCommand : CollectionCommand
    {
        private readonly DiffComponent component;
        private readonly IUIFramework2 uiFramework;

        public CompareWithCommand(DiffComponent component, IUIFramework2 uiFramework)
        {
            OriginalName = "DiffComponent.CompareWith";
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
                    // External files whose manifest addition type is BCO get no compare tools, so
                    // an empty submenu is returned.
                    if (file.Manifest.AdditionType == ExternalFileAdditionType.BCO)
                    {
                        return result;
                    }
                    var extension = ExternalToolsCommandHelper.GetFileName(file);
                    return externalToolService.GetCommands<CompareExternalFileWithToolCommand>(ExternalToolType.Compare, extension).ToList();
                }

                // This point is reached only when the selection is not a single IExternalFile.
                var filePath = ExternalToolsCommandHelper.GetSelectedFilePath(uiFramework);
                if (filePath != null)
                {
                    return externalToolService.GetCommands<CompareFileInfoWithToolCommand>(ExternalToolType.Compare, filePath).ToList();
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
        /// The parent entry itself does nothing; the work happens in the subcommands.
        /// </summary>
        protected override void OnExecute(object context, params object[] parameters)
        {
        }
    }
}
