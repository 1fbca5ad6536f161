/*
 * Remove toggle for a single node. It has one fixed icon and no real state, is shown only when the
 * node is unlocked, no simulation is running and the mouse is over a node that allows removal, and
 * supplies the command that removes the node.
 */
using LanviTix.CellDiagram.Icons;
using LanviTix.CellDiagram.UI.View;
using LanviTix.CellDiagram.UI.ViewModel.Command;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.UI.ViewModel.ToggleButton
{
    public class RemoveIconButton : ToggleButtonBase
    {
        public RemoveIconButton(ICellDiagramNodeView cellDiagramNode, ICustomizationService customizationService, TelveVo.Create3D.IApplication application)
            : base(cellDiagramNode, customizationService)
        {
            this.application = application;
        }

        public override ButtonType ButtonType => ButtonType.RemoveButton;

        public override string[] Icons => new[] { CustomizationService.GetIconPath(IconNames.Remove) };

        /// <summary>
        /// Icons has a single entry and the state is always Off, so IconName resolves only if Off's
        /// integer value is 0.
        /// </summary>
        public override IconState IconState => IconState.Off;

        public override bool IconVisibility
        {
            get
            {
                // Being locked or having an active simulation hides the button before hover is
                // considered.
                if (CellDiagramNode.LockIconButton.IsChecked || application.Simulation.IsActive)
                    return false;

                if (CellDiagramNode.Node != null)
                {
                    return CellDiagramNode.Node.IsRemoveIconVisible && CellDiagramNode.IsMouseOver;
                }

                return false;
            }
        }

        public override bool IsChecked { get; set; }

        public System.Windows.Input.ICommand RemoveNodeRelayCommand
        {
            get
            {
                // A fresh command is built on every read.
                var removeNodeCommand = new RemoveNodeCommand(CellDiagramNode, application, Caliburn.Micro.IoC.Get<IMessageBoxService>());
                return removeNodeCommand.Command;
            }
        }

        private readonly TelveVo.Create3D.IApplication application;
    }
}
