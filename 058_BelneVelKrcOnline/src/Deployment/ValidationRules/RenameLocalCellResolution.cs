using BelneVel.Atoms;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Online;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    /// <summary>
    /// A rename local cell resolution.
    /// </summary>
    /// <seealso cref="DeploymentConflictResolution" />
    internal class RenameLocalCellResolution : DeploymentConflictResolution
    {
        /// <summary>
        /// Information describing the device.
        /// </summary>
        private readonly FullDeviceInfo deviceInfo;

        /// <summary>
        /// The cell.
        /// </summary>
        private readonly ICell theCell;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenameLocalCellResolution" /> class.
        /// </summary>
        /// <param name="deviceInfo"> Information describing the device.</param>
        /// <param name="theCell">    The cell.</param>
        public RenameLocalCellResolution(FullDeviceInfo deviceInfo, ICell theCell)
            : base(string.Format(Properties.Resources.RenameLocalCellHeader, deviceInfo.CellName), Properties.Resources.RenameLocalCellDescription)
        {
            this.deviceInfo = deviceInfo;
            this.theCell = theCell;
        }

        /// <inheritdoc />
        public override void ResolveOverride()
        {
            // The local cell takes the online cell's id as its identifier, so it matches the
            // devices' CellId, and the online cell's name and description.
            var cellDescription = new CellDescription(deviceInfo);

            theCell.Identifier = cellDescription.Id;
            theCell.DisplayName = cellDescription.Name;
            theCell.Description = cellDescription.Description;
        }
    }
}
