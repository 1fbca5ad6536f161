/*
 * Copies the current selection, choosing the copy path from the context the command runs in. A
 * SolutionView or CatalogView context passes the copy to its structure view's IStructureProvider.
 * Any other context copies the selected object through the object store's ClipboardManager.
 * GetCommandState follows the same three branches in the same order, so the check that enables the
 * command (CanCopy or IsSupported) matches the path OnExecute takes. Any exception during copying
 * is reported through WriteError.
 */
using System;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using Syritia.ObjectStoreUI.Properties;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.ObjectStoreUI.Views;

namespace Syritia.ObjectStoreUI.Commands
{
    public class EditCopyCommand : ObjectStoreUICommand
    {
        public EditCopyCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "Edit.Copy";
        }
        public EditCopyCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            try
            {
                // SolutionView is tested before CatalogView, so a context matching both would use
                // the solution view's provider.
                SolutionView? solutionView = context as SolutionView;
                if (solutionView != null)
                    solutionView.StructureViewControl!.StructureProvider.Copy();
                else
                {
                    CatalogView? catalogView = context as CatalogView;
                    if (catalogView != null)
                        catalogView.StructureViewControl!.StructureProvider.Copy();
                    else
                    {
                        object? selectedObject = SelectedObject;
                        ISelectedObject? so = selectedObject as ISelectedObject;
                        if (so != null)
                            ObjectStore.ClipboardManager.Copy(so.SelectedObject ?? so.SelectedObjects);
                        else
                            ObjectStore.ClipboardManager.Copy(selectedObject);
                    }
                }
            }
            catch (System.Exception e)
            {
                WriteError(e.Message);
            }
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            // A closed or absent solution disables copying in every context, before any view is
            // inspected.
            if (Solution == null || !Solution.IsOpen)
                return CommandStates.None;

            SolutionView? solutionView = context as SolutionView;
            if (solutionView != null)
            {
                // A view with no structure control or provider, or whose provider reports CanCopy
                // as false, gives None. It does not fall through to the clipboard check.
                if (solutionView.StructureViewControl == null)
                    return CommandStates.None;

                IStructureProvider? structureProvider = solutionView.StructureViewControl.StructureProvider;
                if (structureProvider == null || !structureProvider.CanCopy())
                    return CommandStates.None;

                return CommandStates.Enabled;
            }

            CatalogView? catalogView = context as CatalogView;
            if (catalogView != null)
            {
                if (catalogView.StructureViewControl == null)
                    return CommandStates.None;

                IStructureProvider? structureProvider = catalogView.StructureViewControl.StructureProvider;
                if (structureProvider == null || !structureProvider.CanCopy())
                    return CommandStates.None;

                return CommandStates.Enabled;
            }

            object? obj = SelectedObject;
            ISelectedObject? so = obj as ISelectedObject;
            // Unwraps the selection exactly as OnExecute does, so IsSupported is asked about the
            // same object that Copy would receive.
            if (so != null)
                obj = so.SelectedObject ?? so.SelectedObjects;
            if (!ObjectStore.ClipboardManager.IsSupported(obj))
                return CommandStates.None;

            return CommandStates.Enabled;
        }
    }


}
