/*
 * Cuts the current selection, using the same three-way shape as copy. A SolutionView or
 * CatalogView context delegates to its structure provider. Any other context builds a Cut
 * CommandBase over the selected IObject array and runs it through the ClipboardManager.
 * GetCommandState mirrors those branches. On the fallback path it rejects a selection that
 * contains a root or any object whose root is read-only. Exceptions raised while cutting are
 * reported through WriteError.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Properties;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.ObjectStoreUI.Views;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreUI.Commands
{
    public class EditCutCommand : ObjectStoreUICommand
    {
        public EditCutCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "Edit.Cut";
        }
        public EditCutCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            try
            {
                SolutionView? solutionView = context as SolutionView;
                if (solutionView != null)
                    solutionView.StructureViewControl.StructureProvider.Cut();
                else
                {
                    CatalogView? catalogView = context as CatalogView;
                    if (catalogView != null)
                        catalogView.StructureViewControl.StructureProvider.Cut();
                    else
                    {
                        Cut cut = new Cut(ObjectStore);
                        cut.Objects = GetSelectedObjects();
                        // A null or empty selection is skipped silently, so Cut.DoExecute is
                        // reached only with objects.
                        if (cut.Objects != null && cut.Objects.Length > 0)
                            cut.Execute();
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
            if (Solution == null || !Solution.IsOpen)
                return CommandStates.None;

            SolutionView? solutionView = context as SolutionView;
            if (solutionView != null)
            {
                if (solutionView.StructureViewControl == null)
                    return CommandStates.None;

                IStructureProvider? structureProvider = solutionView.StructureViewControl.StructureProvider;
                // In a view context, the provider's CanCut alone decides; the root and read-only
                // checks below apply only to the fallback path.
                if (structureProvider == null || !structureProvider.CanCut())
                    return CommandStates.None;

                return CommandStates.Enabled;
            }

            CatalogView? catalogView = context as CatalogView;
            if (catalogView != null)
            {
                if (catalogView.StructureViewControl == null)
                    return CommandStates.None;

                IStructureProvider? structureProvider = catalogView.StructureViewControl.StructureProvider;
                if (structureProvider == null || !structureProvider.CanCut())
                    return CommandStates.None;

                return CommandStates.Enabled;
            }

            IObject[] objects = GetSelectedObjects();
            // An empty selection gives None; otherwise every selected object is checked below.
            if (objects.Length == 0)
                return CommandStates.None;

            // One disqualifying object disables the whole command. For example, selecting two
            // objects where the second belongs to a read-only root returns None, even though the
            // first could be cut.
            foreach (IObject obj in objects)
            {
                // A root itself can never be cut, whatever its read-only state.
                if (obj is IRoot    // Root
                    || obj.Root.IsReadOnly)
                {
                    return CommandStates.None;
                }
            }

            return CommandStates.Enabled;
        }



        /// <summary>
        /// Wraps ClipboardManager.Cut in CommandBase with the Cut resource name and description.
        /// Objects must be assigned first, because DoExecute passes it with the null-forgiving
        /// operator.
        /// </summary>
        public class Cut : CommandBase
        {
            IObject[]? objects;

            public override string CommandName
            {
                get { return Resources.CutCommandName; }
            }

            public override string CommandDescription
            {
                get { return Resources.CutCommandDescription; }
            }

            public Cut(IObjectStore objectStore) : base(objectStore)
            {
            }
            public IObject[]? Objects
            {
                get { return objects; }
                set { objects = value; }
            }

            protected override void DoExecute()
            {
                ObjectStore.ClipboardManager.Cut(objects!);
            }
        }

    }


}
