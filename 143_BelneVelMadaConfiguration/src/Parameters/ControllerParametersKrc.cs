/*
 * Extends ControllerParameters with controller settings, each located by a path and a name and
 * created lazily. Plain values such as supply voltages, pack and drive box counts, energy supply
 * type and additional components use an empty path, and trace samples use the base class's
 * RootPathKrc. Grouped settings such as the power-down-by-PLC, user interface and retrofit
 * mappings sit under sub-paths built from the constants below. Every getter calls
 * GetPropertyDescription once, stores the result in its field and returns the cached object after
 * that.
 */
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class ControllerParametersKrc : ControllerParameters, IControllerParametersKrc
    {
        public ControllerParametersKrc(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context) : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        /// <summary>
        /// Path segments are joined with a backslash, so the Input and Output constants name
        /// children of their parent group. For example, the PowerDownByPlc activation flag is read
        /// at "PowerDownByPlc", while its output offset is read at "PowerDownByPlc\Output" under
        /// the name "Offset".
        /// </summary>
        private const string PowerDownByPlcPath = "PowerDownByPlc";
        private const string PowerDownByPlcInputPath = "PowerDownByPlc\\Input";
        private const string PowerDownByPlcOutputPath = "PowerDownByPlc\\Output";
        private const string UserInterfacePath = "UserInterface";
        private const string UserInterfaceInputPath = "UserInterface\\Input";
        private const string RetroFitPath = "RetroFit";
        private const string RetroFitInputPath = "RetroFit\\Input";
        /// <summary>
        /// TrafoTemp and ClimateDevice have no sub-paths; each holds only a Monitoring flag.
        /// </summary>
        private const string TrafoTempPath = "TrafoTemp";
        private const string ClimateDevicePath = "ClimateDevice";

        private IProperty<ushort> traceSamples;
        /// <summary>
        /// This is the only property read from RootPathKrc instead of a constant or the empty path,
        /// and its ushort type limits it to the range 0 to 65535.
        /// </summary>
        public IProperty<ushort> TraceSamples => traceSamples ?? (traceSamples = this.GetPropertyDescription<ushort>(RootPathKrc, nameof(TraceSamples)));

        private IProperty<int> ballastResistorCount;
        /// <summary>
        /// Keys for the empty-path properties come from nameof, so renaming one of these properties
        /// also changes the key it looks up.
        /// </summary>
        public IProperty<int> BallastResistorMaxCount => ballastResistorCount ?? (ballastResistorCount = this.GetPropertyDescription<int>(string.Empty, nameof(BallastResistorMaxCount)));

        private IProperty<int> supplyVoltage;
        public IProperty<int> SupplyVoltage => supplyVoltage ?? (supplyVoltage = this.GetPropertyDescription<int>(string.Empty, nameof(SupplyVoltage)));

        private IProperty<int> nominalSupplyVoltage;
        /// <summary>
        /// Nominal, minimum and maximum supply voltages are independent keys, and this class does
        /// not relate them to each other or to SupplyVoltage.
        /// </summary>
        public IProperty<int> NominalSupplyVoltage => nominalSupplyVoltage ?? (nominalSupplyVoltage = this.GetPropertyDescription<int>(string.Empty, nameof(NominalSupplyVoltage)));

        private IProperty<int> minSupplyVoltage;
        public IProperty<int> MinSupplyVoltage => minSupplyVoltage ?? (minSupplyVoltage = this.GetPropertyDescription<int>(string.Empty, nameof(MinSupplyVoltage)));

        private IProperty<int> powerPackMaxCount;
        public IProperty<int> PowerPackMaxCount => powerPackMaxCount ?? (powerPackMaxCount = this.GetPropertyDescription<int>(string.Empty, nameof(PowerPackMaxCount)));

        private IProperty<int> smallPowerPackMaxCount;
        public IProperty<int> SmallPowerPackMaxCount => smallPowerPackMaxCount ?? (smallPowerPackMaxCount = this.GetPropertyDescription<int>(string.Empty, nameof(SmallPowerPackMaxCount)));

        private IProperty<int> smallPowerPack400MaxCount;
        public IProperty<int> SmallPowerPack400MaxCount => smallPowerPack400MaxCount ?? (smallPowerPack400MaxCount = this.GetPropertyDescription<int>(string.Empty, nameof(SmallPowerPack400MaxCount)));

        private IProperty<int> servoPackMaxCount;
        public IProperty<int> ServoPackMaxCount => servoPackMaxCount ?? (servoPackMaxCount = this.GetPropertyDescription<int>(string.Empty, nameof(ServoPackMaxCount)));

        private IProperty<int> smallServoPackMaxCount;
        public IProperty<int> SmallServoPackMaxCount => smallServoPackMaxCount ?? (smallServoPackMaxCount = this.GetPropertyDescription<int>(string.Empty, nameof(SmallServoPackMaxCount)));

        private IProperty<int> driveBoxCount;
        public IProperty<int> DriveBoxCount => driveBoxCount ?? (driveBoxCount = this.GetPropertyDescription<int>(string.Empty, nameof(DriveBoxCount)));

        private IProperty<string> energySupplyType;
        /// <summary>
        /// EnergySupplyType and DriveBox are plain strings, so this class puts no fixed set of
        /// allowed values on them.
        /// </summary>
        public IProperty<string> EnergySupplyType => energySupplyType ?? (energySupplyType = this.GetPropertyDescription<string>(string.Empty, nameof(EnergySupplyType)));

        private IProperty<int> maxSupplyVoltage;
        public IProperty<int> MaxSupplyVoltage => maxSupplyVoltage ?? (maxSupplyVoltage = this.GetPropertyDescription<int>(string.Empty, nameof(MaxSupplyVoltage)));

        private IProperty<string> driveBox;
        public IProperty<string> DriveBox => driveBox ?? (driveBox = this.GetPropertyDescription<string>(string.Empty, nameof(DriveBox)));

        private IProperty<string[]> additionalComponents;
        /// <summary>
        /// AdditionalComponents is a string array read as a single property.
        /// </summary>
        public IProperty<string[]> AdditionalComponents => additionalComponents ?? (additionalComponents = this.GetPropertyDescription<string[]>(string.Empty, nameof(AdditionalComponents)));

        private IProperty<bool> trafoTempMonitoring;
        /// <summary>
        /// TrafoTemp and ClimateDevice both use the name "Monitoring", and only the path tells the
        /// two flags apart, so the two path constants must stay distinct.
        /// </summary>
        public IProperty<bool> TrafoTempMonitoring => trafoTempMonitoring ?? (trafoTempMonitoring = this.GetPropertyDescription<bool>(TrafoTempPath, "Monitoring"));

        private IProperty<bool> climateDeviceMonitoring;
        public IProperty<bool> ClimateDeviceMonitoring => climateDeviceMonitoring ?? (climateDeviceMonitoring = this.GetPropertyDescription<bool>(ClimateDevicePath, "Monitoring"));

        private IProperty<bool> retroFitActivated;
        public IProperty<bool> RetroFitActivated => retroFitActivated ?? (retroFitActivated = this.GetPropertyDescription<bool>(RetroFitPath, "Activated"));

        private IProperty<bool> powerDownByPlcActivated;
        /// <summary>
        /// The Activated flag sits at the group path itself. The Driver, Bus and Offset entries of
        /// the output and input mappings sit one level below, each under those same three names.
        /// </summary>
        public IProperty<bool> PowerDownByPlcActivated => powerDownByPlcActivated ?? (powerDownByPlcActivated = this.GetPropertyDescription<bool>(PowerDownByPlcPath, "Activated"));

        private IProperty<string> powerDownByPlcOutputDriver;
        public IProperty<string> PowerDownByPlcOutputDriver => powerDownByPlcOutputDriver ?? (powerDownByPlcOutputDriver = this.GetPropertyDescription<string>(PowerDownByPlcOutputPath, "Driver"));

        private IProperty<string> powerDownByPlcOutputBus;
        public IProperty<string> PowerDownByPlcOutputBus => powerDownByPlcOutputBus ?? (powerDownByPlcOutputBus = this.GetPropertyDescription<string>(PowerDownByPlcOutputPath, "Bus"));

        private IProperty<int> powerDownByPlcOutputOffset;
        /// <summary>
        /// Offset is an int, unlike the string Driver and Bus of the same mapping.
        /// </summary>
        public IProperty<int> PowerDownByPlcOutputOffset => powerDownByPlcOutputOffset ?? (powerDownByPlcOutputOffset = this.GetPropertyDescription<int>(PowerDownByPlcOutputPath, "Offset"));

        private IProperty<string> powerDownByPlcInputDriver;
        public IProperty<string> PowerDownByPlcInputDriver => powerDownByPlcInputDriver ?? (powerDownByPlcInputDriver = this.GetPropertyDescription<string>(PowerDownByPlcInputPath, "Driver"));

        private IProperty<string> powerDownByPlcInputBus;
        public IProperty<string> PowerDownByPlcInputBus => powerDownByPlcInputBus ?? (powerDownByPlcInputBus = this.GetPropertyDescription<string>(PowerDownByPlcInputPath, "Bus"));

        private IProperty<int> powerDownByPlcInputOffset;
        public IProperty<int> PowerDownByPlcInputOffset => powerDownByPlcInputOffset ?? (powerDownByPlcInputOffset = this.GetPropertyDescription<int>(PowerDownByPlcInputPath, "Offset"));

        private IProperty<bool> userInterfaceActivated;
        /// <summary>
        /// Like the power-down group, the user interface group keeps its Activated flag at the
        /// group path.
        /// </summary>
        public IProperty<bool> UserInterfaceActivated => userInterfaceActivated ?? (userInterfaceActivated = this.GetPropertyDescription<bool>(UserInterfacePath, "Activated"));

        private IProperty<string> userInterfaceOutputDriver;
        public IProperty<string> UserInterfaceOutputDriver => userInterfaceOutputDriver ?? (userInterfaceOutputDriver = this.GetPropertyDescription<string>(UserInterfaceInputPath, "Driver"));

        private IProperty<string> userInterfaceOutputBus;
        public IProperty<string> UserInterfaceOutputBus => userInterfaceOutputBus ?? (userInterfaceOutputBus = this.GetPropertyDescription<string>(UserInterfaceInputPath, "Bus"));

        private IProperty<int> userInterfaceOutputOffset;
        public IProperty<int> UserInterfaceOutputOffset => userInterfaceOutputOffset ?? (userInterfaceOutputOffset = this.GetPropertyDescription<int>(UserInterfaceInputPath, "Offset"));

        private IProperty<string> retroFitInputDriver;
        /// <summary>
        /// Retrofit has only an input mapping; its Driver, Bus and Offset use the same names as the
        /// other groups and are told apart only by RetroFitInputPath.
        /// </summary>
        public IProperty<string> RetroFitInputDriver => retroFitInputDriver ?? (retroFitInputDriver = this.GetPropertyDescription<string>(RetroFitInputPath, "Driver"));

        private IProperty<string> retroFitInputBus;
        public IProperty<string> RetroFitInputBus => retroFitInputBus ?? (retroFitInputBus = this.GetPropertyDescription<string>(RetroFitInputPath, "Bus"));

        private IProperty<int> retroFitInputOffset;
        public IProperty<int> RetroFitInputOffset => retroFitInputOffset ?? (retroFitInputOffset = this.GetPropertyDescription<int>(RetroFitInputPath, "Offset"));
    }
}
