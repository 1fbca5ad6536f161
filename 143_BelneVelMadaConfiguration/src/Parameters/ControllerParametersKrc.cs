using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parameters
{
    /// <summary>
    /// Controller-level settings; most live at the empty root path, a few in named sub-paths.
    /// </summary>
    public class ControllerParametersKrc : ControllerParameters, IControllerParametersKrc
    {
        public ControllerParametersKrc(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context) : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        /// <summary>
        /// Sub-paths use backslash separators, matching the accessor's path syntax.
        /// </summary>
        private const string PowerDownByPlcPath = "PowerDownByPlc";
        private const string PowerDownByPlcInputPath = "PowerDownByPlc\\Input";
        private const string PowerDownByPlcOutputPath = "PowerDownByPlc\\Output";
        private const string UserInterfacePath = "UserInterface";
        private const string UserInterfaceInputPath = "UserInterface\\Input";
        private const string RetroFitPath = "RetroFit";
        private const string RetroFitInputPath = "RetroFit\\Input";
        private const string TrafoTempPath = "TrafoTemp";
        private const string ClimateDevicePath = "ClimateDevice";

        private IProperty<ushort> traceSamples;
        /// <summary>
        /// The only property read below RootPathKrc rather than the root path.
        /// </summary>
        public IProperty<ushort> TraceSamples => traceSamples ?? (traceSamples = this.GetPropertyDescription<ushort>(RootPathKrc, nameof(TraceSamples)));

        /// <summary>
        /// The field name is ballastResistorCount, but it backs BallastResistorMaxCount.
        /// </summary>
        private IProperty<int> ballastResistorCount;
        public IProperty<int> BallastResistorMaxCount => ballastResistorCount ?? (ballastResistorCount = this.GetPropertyDescription<int>(string.Empty, nameof(BallastResistorMaxCount)));

        private IProperty<int> supplyVoltage;
        public IProperty<int> SupplyVoltage => supplyVoltage ?? (supplyVoltage = this.GetPropertyDescription<int>(string.Empty, nameof(SupplyVoltage)));

        private IProperty<int> nominalSupplyVoltage;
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
        public IProperty<string> EnergySupplyType => energySupplyType ?? (energySupplyType = this.GetPropertyDescription<string>(string.Empty, nameof(EnergySupplyType)));

        private IProperty<int> maxSupplyVoltage;
        public IProperty<int> MaxSupplyVoltage => maxSupplyVoltage ?? (maxSupplyVoltage = this.GetPropertyDescription<int>(string.Empty, nameof(MaxSupplyVoltage)));

        private IProperty<string> driveBox;
        public IProperty<string> DriveBox => driveBox ?? (driveBox = this.GetPropertyDescription<string>(string.Empty, nameof(DriveBox)));

        private IProperty<string[]> additionalComponents;
        public IProperty<string[]> AdditionalComponents => additionalComponents ?? (additionalComponents = this.GetPropertyDescription<string[]>(string.Empty, nameof(AdditionalComponents)));

        private IProperty<bool> trafoTempMonitoring;
        /// <summary>
        /// TrafoTemp and ClimateDevice both use the key "Monitoring", so only the path tells them
        /// apart.
        /// </summary>
        public IProperty<bool> TrafoTempMonitoring => trafoTempMonitoring ?? (trafoTempMonitoring = this.GetPropertyDescription<bool>(TrafoTempPath, "Monitoring"));

        private IProperty<bool> climateDeviceMonitoring;
        public IProperty<bool> ClimateDeviceMonitoring => climateDeviceMonitoring ?? (climateDeviceMonitoring = this.GetPropertyDescription<bool>(ClimateDevicePath, "Monitoring"));

        private IProperty<bool> retroFitActivated;
        public IProperty<bool> RetroFitActivated => retroFitActivated ?? (retroFitActivated = this.GetPropertyDescription<bool>(RetroFitPath, "Activated"));
    }
}
