/*
 * Corner handle that sits at the cell space's top level. It is named from resources with a 1-based
 * number and kept at ZMax when the height changes. When its frame is dragged vertically, the new
 * Pz is written back as ZMax. It also selects its own frame when a list selection message names
 * its controller and corner.
 */
using Caliburn.Micro;
using LanviTix.SafetyConfiguration._3D.Properties;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using System;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration._3D.CellSpace
{
    public class TopCellSpaceCornerAdapter : CellSpaceCornerAdapter, IHandle<CellSpaceCornerListSelectionMessage>
    {
        public TopCellSpaceCornerAdapter(ICellSpaceCornerDto cornerDto, ISafetyCellSpaceCornerFeature cornerFeature) : base(cornerDto, cornerFeature)
        {
            // CornerId is shown 1-based, so CornerId 0 becomes "<TopCorner> 1".
            cornerFeature.Name = string.Format("{0} {1}", Resources.TopCorner, CornerId + 1);

            SetZ(AppService.GetCellSpaceDto(cornerFeature.ControllerId).ZMax.Value);
        }

        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public System.Threading.Tasks.Task HandleAsync(CellSpaceCornerListSelectionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            Handle(message);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public void Handle(CellSpaceCornerListSelectionMessage message)
        {
            // Every adapter receives every selection message, so only the one matching both
            // ControllerId and CornerId selects its frame.
            if (!message.ControllerId.Equals(ControllerId) || message.CornerId != CornerId)
            {
                return;
            }

            IoC.Get<IApplication>().SelectionManager.SetSelection(GetFrame());
        }

        /// <summary>
        /// Moves this corner to the new ZMax when the height of its own controller changes.
        /// </summary>
        protected override void AppService_CellSpaceHeightChanged(object sender, CellSpaceEventArgs e)
        {
            if (!ControllerId.Equals(e.ControllerId))
            {
                return;
            }

            SetZ(AppService.GetCellSpaceDto(ControllerId).ZMax.Value);
        }

        protected override void OnFrameMoved(object sender, EventArgs e)
        {
            base.OnFrameMoved(sender, e);

            double transformationValue = GetFrame().TransformationInReference.Pz;

            // A move of 0.1 or less leaves ZMax unchanged. For example, with ZMax at 500, a frame
            // at 500.05 writes nothing, while 500.2 sets ZMax to 500.2.
            if (Math.Abs(transformationValue - AppService.GetCellSpaceDto(ControllerId).ZMax.Value) > 0.1)
            {
                AppService.SetCellSpaceZMax(transformationValue, ControllerId);
            }
        }
    }
}
