/*
 * Menu command that creates a new subroutine in the cell and is enabled only while a solution is
 * open. Executing it runs AddSubroutineCommand. If the structure view shows a product view with a
 * root node, it then expands the root and the first subroutines node and selects the created
 * subroutine.
 */
using Syritia.Components;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Commands;
using BelneVel.TreeViews.EditCommands;

namespace BelneVel.TreeViews.Nodes.ProductView
{
    /// <summary>
    /// Tree menu command to create a new subroutine 
    /// </summary>
    internal class AddNewSubroutineCommand : EditBaseCommand
    {
        #region constructors

        public AddNewSubroutineCommand(ISite site, string originalCommandName)
            : base(site, originalCommandName)
        {
        }

        #endregion

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (!this.ObjectStore.Solution.IsOpen)
            {
                // With no open solution the default command state is returned instead of Enabled.
                return default(CommandStates);
            }
            return CommandStates.Enabled;
        }

        protected override void DoExecute(object context, params object[] parameters)
        {
            var command = new AddSubroutineCommand(this.ObjectStore, this.AtomsServices.TheCell, null, "KRL", string.Empty);
            command.Execute();

            // Each missing piece ends execution early: the subroutine is then created but not
            // expanded into view or selected.
            if (this.StructureViewControl == null)
            {
                return;
            }

            var provider = this.StructureViewControl.StructureProvider as StructureProviders.ProductViewProvider;
            if (provider == null)
            {
                return;
            }

            var rootNode = provider.RootNode;
            if (rootNode == null)
            {
                return;
            }
            
            rootNode.Expand();

            var subroutinesNode = rootNode.Children.OfType<CellSubroutinesNode>().FirstOrDefault();
            if (subroutinesNode != null)
            {
                subroutinesNode.Expand();
            }

            this.UIFramework2.SelectedObject = new SelectionObject(command.CreatedSubroutine);
        }
    }
}
