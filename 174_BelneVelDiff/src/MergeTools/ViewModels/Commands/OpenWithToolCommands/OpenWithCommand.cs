using System.Collections.Generic;
using System.IO;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.Diff.Contracts;
using BelneVel.Atoms.Device;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using System.Linq;


namespace BelneVel.Diff.MergeTools.ViewModels.Commands.OpenWithToolCommands
{
    /// <summary>
    /// UIFramework command to open a file with a given tool.
    /// </summary>
    internal class OpenWithCommand : CollectionCommand
    {
        /// <summary>
        /// The currently active <see cref="DiffComponent"/>.
        /// </summary>
        private readonly DiffComponent component;

        private readonly IUIFramework2 uiFramework;        

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenWithCommand"/> class.
        /// </summary>
        /// <param name="component">
        /// The <see cref="DiffComponent"/> to be used.
        /// </param>
        /// <param name="uiFramework">
        /// The UI framework.
        /// </param>
        public OpenWithCommand(DiffComponent component, IUIFramework2 uiFramework)        
        {
            OriginalName = "DiffComponent.OpenWith";
            this.component = component;
            this.uiFramework = uiFramework;
        }

        /// <summary>
        /// Gets the sub <see cref="CommandInfo"/>s.
        /// </summary>
        /// <remarks>
        /// The sub <see cref="CommandInfo"/>s are determined via the selected <see cref="IExternalFile"/>
        /// or the selected file path.
        /// </remarks>
        /// <value>
        /// The <see cref="CommandInfo"/>s referencing <see cref="OpenExternalFileWithToolCommand"/>s that will be shown in the menu.
        /// </value>
        public override System.Collections.IList SubCommandInfos
        {
            get
            {
                var cmdInfos = new List<CommandInfo>();
                // This returns a fresh list on every read, so the menu always reflects the current
                // selection and tool settings.
                var service = component.GetServiceSafe<IExternalToolService>();

                var externalFile = GetSelection<IExternalFile>();
                if (externalFile != null)
                {
                    // Files added as streams get no open-with entries.
                    if (externalFile.Manifest.AdditionType == ExternalFileAdditionType.Stream)
                    {
                        return cmdInfos;
                    }
                    // A project file is matched by its display name, while a disk file below is
                    // matched by its path. In both cases only text-editor tools are listed.
                    return service.GetCommands<OpenExternalFileWithToolCommand>(ExternalToolType.TextEditors, externalFile.DisplayName).ToList();
                }

                var nativeFile = ExternalToolsCommandHelper.GetSelectedFilePath(uiFramework);
                if (nativeFile != null)
                {
                    return service.GetCommands<OpenFileInfoWithToolCommand>(ExternalToolType.TextEditors, nativeFile).ToList();
                }
                return cmdInfos;
            }
        }

        public T GetSelection<T>() where T : class
        {
            // This returns null unless exactly one object of type T is selected through a
            // SelectionObject.
            var selectionObject = uiFramework.SelectedObject as SelectionObject;
            if (selectionObject == null)
            {
                return null;
            }
            return selectionObject.GetSingleSelectedObject() as T;
        }

        /// <summary>
        /// Executes the command.
        /// Needs to be overwritten, even when it's empty.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
        }
    }
}
