using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.KrcOnline.CellsTree.ViewModel;
using System.Windows;
using System.Windows.Forms.Integration;

namespace BelneVel.KrcOnline.CellsTree
{
    /// <summary>
    /// Class CellsTreeElementHost.
    /// Implements the <see cref="System.Windows.Forms.Integration.ElementHost" />
    /// Implements the <see cref="Syritia.UIFramework.IControlBarControl" />
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Integration.ElementHost" />
    /// <seealso cref="Syritia.UIFramework.IControlBarControl" />
    internal class CellsTreeElementHost : ElementHost, IControlBarControl
    {
        /// <summary>
        /// Static, so every host instance shares the view model fetched by the most recent
        /// Initialize call.
        /// </summary>
        private static CellsTreeViewModel cellsTreeViewModel;

        #region IControlBarControl Members

        /// <summary>
        /// Initializes this instance. This method is used to initialize the CellsTreeElementHost, settings
        /// the value of the context to be used by the binding mechanism
        /// </summary>
        public void Initialize()
        {
            // If is not UserInteractive, don't create the CellsTreeUserControl to be paint
            ISyritiaComponentFramework componentFramework = (ISyritiaComponentFramework)GetService(typeof(ISyritiaComponentFramework));
            // A null framework is treated as non-interactive, so no child control is created and
            // the panel stays empty.
            if (componentFramework == null || !componentFramework.UserInteractive)
            {
                return;
            }

            // Without IUIFramework2 there is no context to bind, so nothing is created.
            if (GetService(typeof(IUIFramework2)) is IUIFramework2 uiFramework2)
            {
                // Get the context defined in the registry for the cell tree
                // and set that context to be used by the binded CellsTreeUserControl
                IContext context = uiFramework2.GetContext("BelneVel.OnlineCellTree");

                // Get the instance of the view model
                cellsTreeViewModel = GetService(typeof(AtomsServices.Interfaces.OnlineCellsTree.IOnlineCellTree)) as CellsTreeViewModel;

                // Set the binding context with the instance of the view model
                context.Value = cellsTreeViewModel;

                // Create the context menu handler we need for the cell tree
                CellTreeContextMenuLoader menuHandler = CreateContextMenuHandler(uiFramework2);

                // Create the user control and set it as child of the current element host
                this.Child = new CellsTree(cellsTreeViewModel, menuHandler);
            }
        }

        /// <summary>
        /// Creates the context menu handler.
        /// </summary>
        /// <param name="uiFramework2">The user interface framework2.</param>
        /// <returns>CellTreeContextMenuLoader.</returns>
        private CellTreeContextMenuLoader CreateContextMenuHandler(IUIFramework2 uiFramework2)
        {
            // Either service may be missing; then no context menu handler is built.
            ISyritiaContextMenuManager2 contextMenuManager = (ISyritiaContextMenuManager2)GetService(typeof(ISyritiaContextMenuManager2));
            ISyritiaCommandManager commandManager = (ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager));

            CellTreeContextMenuLoader contextMenuHandler = null;

            // The handler needs both managers, so one missing service gives a null handler that
            // CellsTree receives as is.
            if ((contextMenuManager != null) && (commandManager != null))
            {
                contextMenuHandler =
                    new CellTreeContextMenuLoader(uiFramework2, contextMenuManager, commandManager);
            }

            return contextMenuHandler;
        }
        #endregion
    }
}
