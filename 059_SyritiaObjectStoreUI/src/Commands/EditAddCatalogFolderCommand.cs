/*
 * Adds a folder under the selected catalog or catalog folder by wrapping the call in an
 * AddCatalogFolder CommandBase and executing it. GetSingleSelectedObject resolves the selection
 * the same way for both the state check and the execution. As a result, the object that enabled
 * the command is the one that gets the new folder. Exceptions from the cast or from AddFolder are
 * caught and shown through WriteError.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Properties;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreUI.Commands
{
    public class EditAddCatalogFolderCommand : ObjectStoreUICommand
    {
        public EditAddCatalogFolderCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "Edit.AddCatalogFolder";
        }
        public EditAddCatalogFolderCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            try
            {
                AddCatalogFolder addCommand = new AddCatalogFolder(ObjectStore);
                // Folder must be set before Execute, because DoExecute dereferences it with the
                // null-forgiving operator.
                addCommand.Folder = (IFolder?)GetSingleSelectedObject();
                addCommand.Execute();
            }
            catch (System.Exception e)
            {
                WriteError(e.Message);
            }
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            object? selectedObject = GetSingleSelectedObject();
            // Enabled only with an open solution and a resolved selection that is an ICatalog or
            // ICatalogFolder. Any other object type, or no selection, gives None.
            if (Solution == null
                || !Solution.IsOpen
                || !(selectedObject is ICatalog || selectedObject is ICatalogFolder))
            {
                return CommandStates.None;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Unwraps an ISelectedObject: its SelectedObject wins, then its FocusedObject. If both are
        /// null, or the selection is not a wrapper, the raw SelectedObject is returned, and that
        /// may itself be null.
        /// </summary>
        private object? GetSingleSelectedObject()
        {
            object? selectedObject = SelectedObject;
            if (selectedObject is ISelectedObject selObject)
            {
                if (selObject.SelectedObject != null)
                    return selObject.SelectedObject;

                if (selObject.FocusedObject != null)
                    return selObject.FocusedObject;
            }

            return selectedObject;
        }

        /// <summary>
        /// Runs the folder creation through CommandBase, giving it the AddCatalogFolder resource
        /// name and description.
        /// </summary>
        public class AddCatalogFolder : CommandBase
        {
            IFolder? folder;

            public override string CommandName
            {
                get { return Resources.AddCatalogFolderCommandName; }
            }

            public override string CommandDescription
            {
                get { return Resources.AddCatalogFolderCommandDescription; }
            }


            public AddCatalogFolder(IObjectStore objectStore) : base(objectStore)
            {
            }
            public IFolder? Folder
            {
                get { return folder; }
                set { folder = value; }
            }

            protected override void DoExecute()
            {
                folder!.AddFolder();
            }
        }
    }



}
