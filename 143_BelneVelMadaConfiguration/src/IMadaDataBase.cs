using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration
{
    /// <summary>
    /// Lookup of channel types, drivers, supply data and field bus devices from the drive database.
    /// </summary>
    public interface IMadaDataBase
    {
        #region Properties

        IEnumerable<Database.IChannelType> ChannelTypes { get; }

        IEnumerable<Database.DriverDescription> Drivers { get; }

        IEnumerable<Database.IFieldBusDeviceInfo> DeviceInfos { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The type must not be null.
        /// </summary>
        Database.SupplyCurrent GetSupplyCurrent(
            [NotNull] string type, int ballastResistorPackPower, int voltage, string clockingVoltage);

        Database.EnergyData GetEnergyData(int supplyVoltage, int ballastResistorPackPower);

        IEnumerable<Database.SupplyServoParameter> GetSupplyServoParameters(
            string type, int ballastResistorPackPower, int supplyVoltage, string clockingVoltage);

        Database.IChannelType GetChannelType(string channelId);

        Database.IDriveControllerInfo GetDriveControllerInfo(string controllerName);

        IEnumerable<Database.DriverDescription> GetDriversForChannel(
            Database.DriverType waggonDriverType, Database.IChannelType channelType);

        Database.DriverDescription GetDriver(Database.IChannelType channelType);

        /// <summary>
        /// Returns null when the database holds no device for the description.
        /// </summary>
        [CanBeNull]
        Database.IFieldBusDeviceInfo GetFieldBusDeviceInfo(IFieldBusDescription fieldBusDescription);

        /// <summary>
        /// Calculates which drive is connected to which supply and servo package.
        /// As default, the drive 1+2 are connected to the first servo and
        /// the drive 3+4 are connected to the second servo and so on.
        /// Drives with the motor paramter "IsBrake" equal to true will get a separate servo so it can use the maximum power of the servo.
        /// Each drive will get a supply so they can run independently.
        /// </summary>
        /// <param name="machine">KinematicMachine with all connected drives.</param>
        /// <returns>Dictionary containing a drive as a key and the DrivePreferredConnection to the supply and servo.</returns>
        IDictionary<IDrive, IDrivePreferredConnections> GetPreferredDriveConnections(
            IKinematicMachine machine, ControllerGenerationType controllerGenerationType);

        #endregion
    }
}
