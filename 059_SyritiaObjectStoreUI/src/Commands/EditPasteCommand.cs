/*
 * Pastes clipboard content into a target chosen the same way as for copy and cut. A SolutionView
 * or CatalogView context lets its structure provider paste. Otherwise, the selected object itself
 * becomes the target if it is an IComposite. That fallback runs through a Paste CommandBase, which
 * calls ClipboardManager.Paste on the target. GetCommandState checks the view branches first and
 * requires an open solution only on the fallback path, along with a composite target and
 * ClipboardManager.CanPaste. Exceptions while pasting are reported through WriteError.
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
    public class EditPasteCommand : ObjectStoreUICommand
    {
        public EditPasteCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "Edit.Paste";
        }
        public EditPasteCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }

        protected override void OnExecute(object? context, params object?[] parameters)
        {
            try
            {
                SolutionView? solutionView = context as SolutionView;
                if (solutionView != null)
                    solutionView.StructureViewControl.StructureProvider.Paste();
                else
                {
                    CatalogView? catalogView = context as CatalogView;
                    if (catalogView != null)
                        catalogView.StructureViewControl.StructureProvider.Paste();
                    else
                    {
                        // Unlike copy, the selection is not unwrapped from an ISelectedObject.
                        // Only a selection that is itself an IComposite can receive the paste;
                        // anything else returns without doing or reporting anything.
                        IComposite? target = SelectedObject as IComposite;
                        if (target == null)
                            return;

                        Paste paste = new Paste(ObjectStore);
                        paste.Target = target;
                        paste.Execute();
                    }
                }
            }
            catch (System.Exception ex)
            {
                WriteError(ex.Message);
            }
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            // No solution check comes before the view branches, so in a view context the result
            // depends only on the structure control and its provider's CanPaste.
            SolutionView? solutionView = context as SolutionView;
            if (solutionView != null)
            {
                if (solutionView.StructureViewControl == null)
                    return CommandStates.None;

                IStructureProvider? structureProvider = solutionView.StructureViewControl.StructureProvider;
                if (structureProvider == null || !structureProvider.CanPaste())
                    return CommandStates.None;

                return CommandStates.Enabled;
            }

            CatalogView? catalogView = context as CatalogView;
            if (catalogView != null)
            {
                if (catalogView.StructureViewControl == null)
                    return CommandStates.None;

                IStructureProvider? structureProvider = catalogView.StructureViewControl.StructureProvider;
                if (structureProvider == null || !structureProvider.CanPaste())
                    return CommandStates.None;

                return CommandStates.Enabled;
            }

            // A selected object that is not a composite gives a null target and a None state,
            // which matches the early return in OnExecute.
            IComposite? target = SelectedObject as IComposite;
            if (Solution == null
                || !Solution.IsOpen
                || target == null
                || !ObjectStore.ClipboardManager.CanPaste(target))
            {
                return CommandStates.None;
            }

            return CommandStates.Enabled;
        }



        /// <summary>
        /// Wraps ClipboardManager.Paste with the Paste resource name and description. Target must
        /// be set before Execute, because DoExecute passes it with the null-forgiving operator.
        /// </summary>
        public class Paste : CommandBase
        {
            IComposite? target;

            public override string CommandName
            {
                get { return Resources.PasteCommandName; }
            }

            public override string CommandDescription
            {
                get { return Resources.PasteCommandDescription; }
            }

            public IComposite? Target
            {
                get { return target; }
                set { target = value; }
            }

            public Paste(IObjectStore objectStore) : base(objectStore) { }

            protected override void DoExecute()
            {
                ObjectStore.ClipboardManager.Paste(Target!);
            }
        }

    }


}
