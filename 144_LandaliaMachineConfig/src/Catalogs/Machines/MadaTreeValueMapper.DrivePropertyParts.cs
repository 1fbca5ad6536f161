namespace Landalia.MachineConfig.Catalogs.Machines
{
    public partial class MadaTreeValueMapper
    {
        /// <summary>
        /// Field numbers of <see cref="Model.Drive"/> that the drive mappings register.
        /// </summary>
        internal enum DrivePropertyParts
        {
            /// <summary>The slave drives of a master drive.</summary>
            Slave = Model.Drive.SlaveDrivesFieldNumber,

            /// <summary>The drive's slave properties; registered first as not handled, then replaced by
            /// <see cref="SlaveProperties_SlaveProperties"/>, which names the same field.</summary>
            SlaveProperties = Model.Drive.SlavePropertiesFieldNumber,
            SlaveProperties_SlaveProperties = Model.Drive.SlavePropertiesFieldNumber,
            Filters = Model.Drive.FiltersFieldNumber,
            ControlParameters = Model.Drive.ControlParametersFieldNumber,
            GlobalControlParameters = Model.Drive.GlobalControlParametersFieldNumber,
        }
    }
}
