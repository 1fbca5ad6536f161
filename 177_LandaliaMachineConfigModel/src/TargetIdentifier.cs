namespace Landalia.MachineConfig.Model
{
    using System;

    /// <summary>The controller a machine variant is selected for.</summary>
    public class TargetIdentifier
    {
        private TargetIdentifier(ControllerGeneration controllerGeneration, FirmwareType firmwareType, Version firmwareVersion, SupplyVoltage supplyVoltage)
        {
            this.ControllerGeneration = controllerGeneration;
            this.FirmwareType = firmwareType;
            this.FirmwareVersion = firmwareVersion;
            this.SupplyVoltage = supplyVoltage;
        }

        public ControllerGeneration ControllerGeneration { get; }

        public FirmwareType FirmwareType { get; }

        /// <summary>Gets the firmware version; 0.0 when the version text is empty or not a version.</summary>
        public Version FirmwareVersion { get; }

        public SupplyVoltage SupplyVoltage { get; }

        /// <summary>Creates a target; the firmware version text is read as major.minor[.build[.revision]].</summary>
        public static TargetIdentifier For(ControllerGeneration controllerGeneration, FirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage)
        {
            return new TargetIdentifier(controllerGeneration, firmwareType, MachineVariantIdentifier.ParseVersion(firmwareVersion), supplyVoltage);
        }
    }
}
