/*
 * Ties each slave-related enum member to the field number declared on Model.DriveSlaveProperties,
 * so a member's integer value is that field's number and casting between the two needs no lookup
 * table.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
    public partial class MadaTreeValueMapper
    {
        /// <summary>
        /// Field numbers of <see cref="Model.DriveSlaveProperties"/> that the slave mappings register.
        /// </summary>
        internal enum DriveSlavePropertiesParts
        {
            /// <summary>
            /// Values come from the model's constants, so a renumbered field follows without edits
            /// here; two constants with the same number would give one value two names.
            /// </summary>
            SlaveType = Model.DriveSlaveProperties.TypeFieldNumber,
            SlaveReversion = Model.DriveSlaveProperties.ReversionFieldNumber,
            SlaveSpeedLag = Model.DriveSlaveProperties.SpeedLagFieldNumber,
            SlaveTorqueRatio = Model.DriveSlaveProperties.TorqueRatioFieldNumber,
            SlavePositionLag = Model.DriveSlaveProperties.PositionLagFieldNumber,
            SlaveTensioning = Model.DriveSlaveProperties.TensioningFieldNumber,
            SlaveEKOTensioning = Model.DriveSlaveProperties.EkoTensionFieldNumber,
        }
    }
}
