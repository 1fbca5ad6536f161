/*
 * Keeps a bottom corner of a controller's cell space at the cell space's minimum height. The
 * constructor names the corner and places it at ZMin. Height-change events for its own controller
 * place it again, and moving the corner's frame writes its height back as the new ZMin.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration._3D.Properties;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;

namespace LanviTix.SafetyConfiguration._3D.CellSpace
{
    public class BottomCellSpaceCornerAdapter : CellSpaceCornerAdapter
    {
        public BottomCellSpaceCornerAdapter(ICellSpaceCornerDto cornerDto, ISafetyCellSpaceCornerFeature cornerFeature)
            : base(cornerDto, cornerFeature)
        {
            // The name is Resources.BottomCorner followed by CornerId + 1, so the number shown
            // starts at one: CornerId 0 is displayed as 1.
            cornerFeature.Name = string.Format("{0} {1}", Resources.BottomCorner, CornerId + 1);
            SetZ(AppService.GetCellSpaceDto(cornerFeature.ControllerId).ZMin.Value);
        }

        protected override void AppService_CellSpaceHeightChanged(object sender, CellSpaceEventArgs e)
        {
            if (!ControllerId.Equals(e.ControllerId))
            {
                return;
            }
            SetZ(AppService.GetCellSpaceDto(ControllerId).ZMin.Value);
        }

        protected override void OnFrameMoved(object sender, System.EventArgs e)
        {
            base.OnFrameMoved(sender, e);

            var z = GetFrame().TransformationInReference.Pz;
            // Only a difference above 0.1 is written back. With ZMin 0, a frame at z 0.05 leaves
            // ZMin unchanged, while a frame at z 0.2 sets ZMin to 0.2.
            if (System.Math.Abs(z - AppService.GetCellSpaceDto(ControllerId).ZMin.Value) > 0.1)
            {
                AppService.SetCellSpaceZMin(z, ControllerId);
            }
        }
    }
}
