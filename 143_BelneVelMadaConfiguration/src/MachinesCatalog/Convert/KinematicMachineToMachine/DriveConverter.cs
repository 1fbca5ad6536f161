using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Google.Protobuf;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Model;
using DriveSimulationMode = Landalia.MachineConfig.Model.DriveSimulationMode;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine
{
    /// <summary>
    /// A static class which contains extension methods to convert a machine drive into Mada format.
    /// </summary>
    public static class DriveConverter
    {
        #region Public Methods

        /// <summary>
        /// Get the drive parameters of the given drive.
        /// </summary>
        /// <returns>The <see cref="IDriveParametersKrc"/>.</returns>
        public static IDriveParametersKrc GetDriveParameters(this IDrive wovDrive)
        {
            // Rights checks are bypassed with the dummy manager because this is a read-only export
            // of existing settings.
            return new DriveParametersKrc(wovDrive.GetPropertiesAccessor(), DummyRightsManager.Instance, null);
        }

        /// <summary>
        /// Converts a WOV drive to a Mada drive.
        /// </summary>
        /// <param name="wovDrive">The WOV drive.</param>
        /// <param name="filesCatalogBuilder">A builder for the file catalog, used to resolve the additional function files.</param>
        /// <returns>The Mada drive.</returns>
        public static Drive ToDrive(this IDrive wovDrive, IFilesCatalogBuilder filesCatalogBuilder)
        {
            // A null drive yields null rather than throwing, which lets callers pass optional
            // drives straight through.
            if (wovDrive == null)
            {
                return null;
            }

            // Each To... helper builds its own parameters object from the drive, so this instance
            // serves only the list conversions below.
            var parameters = wovDrive.GetDriveParameters();
            var result = new Drive
            {
                MotorServoData = MotorServoHelper.CreateMotorServoData(wovDrive, filesCatalogBuilder),
                Properties = wovDrive.ToDriveProperties(),
                SlaveProperties = wovDrive.ToDriveSlaveProperties(),
                Filters = wovDrive.ToDriveFilters()
            };

            // Every additional function file is added to the catalog during conversion, so
            // converting the same drive twice adds its files twice.
            result.AdditionalFunctions.AddRange(
                parameters.AdditionalFunctionFiles.Select(f => f.ToDriveAdditionalFunction(filesCatalogBuilder)));
            result.ControlParameters.AddRange(
                parameters.ControlParameters.Select(ToDriveControlParameter));
            result.GlobalControlParameters.AddRange(
                parameters.GlobalControlParameters.Select(ToDriveGlobalControlParameter));
            // Recursion: each slave drive is converted with the same files catalog builder, so
            // their additional function files land in the same catalog. A cycle among slave drives
            // would not terminate.
            if (wovDrive.SlaveDrives != null)
            {
                foreach (var slaveDrive in wovDrive.SlaveDrives)
                {
                    // A null entry in SlaveDrives returns null from ToDrive, and protobuf repeated
                    // fields reject null elements, so such an entry throws here.
                    result.SlaveDrives.Add(slaveDrive.ToDrive(filesCatalogBuilder));
                }
            }
            return result;
        }

        /// <summary>
        /// Converts the filter configuration of a WOV drive to a Mada filter configuration.
        /// </summary>
        /// <returns>The <see cref="DriveFilters"/>.</returns>
        public static DriveFilters ToDriveFilters(this IDrive wovDrive)
        {
            var parameters = wovDrive.GetDriveParameters();

            var result = new DriveFilters();
            result.Pre.AddRange(parameters.Prefilters.Select(ToDriveFilter));
            result.Post.AddRange(parameters.Postfilters.Select(ToDriveFilter));

            // There are no model constraints that the document always requires filter elements.
            // Just return nothing, if all lists are empty.
            if (result.Equals(new DriveFilters()))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Get the drive properties of the given drive.
        /// </summary>
        /// <returns>The <see cref="DriveProperties"/>.</returns>
        public static DriveProperties ToDriveProperties(this IDrive wovDrive)
        {
            var parameters = wovDrive.GetDriveParameters();
            DriveProperties result = new DriveProperties
            {
                Type = parameters.Type.ToDriveAxisTypeExecution(),
                MessageDisable = parameters.MessageDisable.ToNullableValue(),
                MotionDriverSimulation = parameters.MotionDriverSimulation.ToDriveSimulationMode(),
                ExtTorqueOfInertia = parameters.ExtTorqueOfInertia.ToNullableValue(),
                MaximalEnergy = parameters.MaximalEnergy.ToNullableValue(),
                RampUpTimeUnderLoad = parameters.RampUpTimeUnderLoad.ToNullableValue(),
                RampStopTime = parameters.RampStopTime.ToNullableValue(),
                KtCharacteristic = parameters.KtCharacteristic.ToNullableValue(),
                DelayActValue = parameters.DelayActValue.ToNullableValue(),
                DelayCmdValue = parameters.DelayCmdValue.ToNullableValue(),
                InversionPosition = parameters.InversionPosition.ToNullableValue(),
                InversionTorque = parameters.InversionTorque.ToNullableValue(),
                InversionVelocity = parameters.InversionVelocity.ToNullableValue(),
                MasteringChannelName = parameters.MasteringChannelName.ToNullableValue(),
                MasteringType = parameters.MasteringType.ToNullableValue(),
                MonitoringPositionLag = parameters.MonitoringPositionLag.ToNullableValue(),
                MonitoringPositionLagSoft = parameters.MonitoringPositionLagSoft.ToNullableValue(),
                MonitoringSpeed = parameters.MonitoringSpeed.ToNullableValue(),
                MonitoringSpeedLag = parameters.MonitoringSpeedLag.ToNullableValue(),
                LimitCurrent = parameters.LimitCurrent.ToNullableValue(),
                LimitSpeed = parameters.LimitSpeed.ToNullableValue()
            };

            // The eko drive parameters are encoded in ProtoBuf format and stored in the corresponding Base64 encoded property value
            var ekoDriveParameters = wovDrive.PropertiesRoot.GetValue<string>(@"Mada\Model\Eko", null);
            // An absent or empty property leaves Eko unset; otherwise the string must be valid
            // Base64 of a serialized EkoDriveProperties message, since FromBase64 and ParseFrom
            // throw on malformed input rather than returning null.
            result.Eko = !string.IsNullOrEmpty(ekoDriveParameters)
                        ? EkoDriveProperties.Parser.ParseFrom(ByteString.FromBase64(ekoDriveParameters))
                        : null;

            return result;
        }

        /// <summary>
        /// Get the drive slave properties of the given drive.
        /// </summary>
        /// <returns>The <see cref="DriveSlaveProperties"/>.</returns>
        public static DriveSlaveProperties ToDriveSlaveProperties(this IDrive wovDrive)
        {
            var parameters = wovDrive.GetDriveParameters();
            DriveSlaveProperties result = new DriveSlaveProperties
            {
                Type = parameters.SlaveType.ToDriveSlaveType(),
                Reversion = parameters.Reversion.ToNullableValue(),
                SpeedLag = parameters.SpeedLag.ToNullableValue(),
                TorqueRatio = parameters.TorqueRatio.ToNullableValue(),
                PositionLag = parameters.PositionLag.ToNullableValue(),
                Tensioning = parameters.Tensioning.ToNullableValue(),
            };
            var ekoTensionSetting = wovDrive.PropertiesRoot.GetValue<string>(@"Mada\Model\EkoSlaveTension", null);
            // Same rule as for Eko: only a non-empty value is decoded, and a bad Base64 string or
            // protobuf payload throws here. The tension is assigned before the emptiness check
            // below, so a drive carrying only this setting still keeps its slave properties.
            result.EkoTension = !string.IsNullOrEmpty(ekoTensionSetting)
                ? EkoSlaveTension.Parser.ParseFrom(ByteString.FromBase64(ekoTensionSetting))
                : null;

            // There are no model constraints that the document always requires slave property elements.
            // Just return nothing, if all lists are empty.
            if (result.Equals(new DriveSlaveProperties()))
            {
                return null;
            }
            return result;
        }

        #endregion Public Methods

        #region Non-Public Methods

        /// <summary>
        /// Converts a WOV additional function file to a Mada drive additional function.
        /// </summary>
        /// <param name="additionalFunctionFile">The additional function file.</param>
        /// <param name="filesCatalogBuilder">A builder for the file catalog, used to resolve the additional function files.</param>
        /// <returns>A <see cref="DriveAdditionalFunction"/>.</returns>
        private static DriveAdditionalFunction ToDriveAdditionalFunction(this IAdditionalFunctionFile additionalFunctionFile,
            IFilesCatalogBuilder filesCatalogBuilder)
        {
            return new DriveAdditionalFunction
            {
                IsActive = additionalFunctionFile.IsActive.ToNullableValue(),
                File = filesCatalogBuilder.Add(additionalFunctionFile.Name.Value, Encoding.UTF8.GetBytes(additionalFunctionFile.Content.Value)),
            };
        }

        /// <summary>
        /// Converts a <see cref="IProperty{T}">property</see> of type <see cref="AxisTypeExecution"/> to a <see cref="DriveAxisTypeExecution"/>.
        /// </summary>
        /// <returns>The <see cref="DriveAxisTypeExecution"/>.</returns>
        private static DriveAxisTypeExecution ToDriveAxisTypeExecution(this IProperty<AxisTypeExecution> prop)
        {
            if (!prop.Exists)
            {
                return DriveAxisTypeExecution.Undefined;
            }
            switch (prop.Value)
            {
                case AxisTypeExecution.Active: return DriveAxisTypeExecution.Active;
                case AxisTypeExecution.PassiveMath: return DriveAxisTypeExecution.PassiveMath;
                case AxisTypeExecution.Passive: return DriveAxisTypeExecution.Passive;
                // Unknown axis types abort conversion instead of falling back to Undefined;
                // Undefined is reserved for a property that does not exist.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Converts a control parameter.
        /// </summary>
        /// <returns>The <see cref="DriveControlParameter"/>.</returns>
        private static DriveControlParameter ToDriveControlParameter(this IControlParameter controlParameter)
        {
            var result = new DriveControlParameter
            {
                Name = controlParameter.Name,
                Access = controlParameter.Access.ToNullableValue(),
                EvalBoundary = controlParameter.EvalBoundary.ToNullableValue(),
                MaxValue = controlParameter.MaxValue.ToNullableValue(),
                MinValue = controlParameter.MinValue.ToNullableValue(),
                Index = controlParameter.Index.ToNullableValue()
            };
            // Parameter sets are copied in source order; names and values are passed through
            // unchanged.
            foreach (var parameterSet in controlParameter.ParameterSets)
            {
                result.ParameterSets.Add(new DriveControlParameterParameterSet()
                {
                    Name = parameterSet.Name,
                    Value = parameterSet.Value
                });
            }
            return result;
        }

        /// <summary>
        /// Converts a filter configuration element.
        /// </summary>
        /// <returns>The <see cref="DriveFilter"/>.</returns>
        private static DriveFilter ToDriveFilter(this IFilter filter)
        {
            return new DriveFilter
            {
                Id = filter.Id.ToNullableValue(),
                ConfigFileName = filter.ConfigFileName.ToNullableValue()
            };
        }

        /// <summary>
        /// Converts a global control parameter.
        /// </summary>
        /// <returns>The <see cref="DriveGlobalControlParameter"/>.</returns>
        private static DriveGlobalControlParameter ToDriveGlobalControlParameter(this IGlobalControlParameter controlParameter)
        {
            return new DriveGlobalControlParameter
            {
                Name = controlParameter.Name,
                Access = controlParameter.Access.ToNullableValue(),
                EvalBoundary = controlParameter.EvalBoundary.ToNullableValue(),
                MaxValue = controlParameter.MaxValue.ToNullableValue(),
                MinValue = controlParameter.MinValue.ToNullableValue(),
                Index = controlParameter.Index.ToNullableValue(),
                Value = controlParameter.Value.ToNullableValue(),
                Type = controlParameter.Type.ToNullableValue()
            };
        }

        /// <summary>
        /// Converts a <see cref="IProperty{T}">property</see> of type <see cref="DriveSimulationMode"/> to a <see cref="DriveSimulationMode"/>.
        /// </summary>
        /// <returns>The <see cref="DriveSimulationMode"/>.</returns>
        private static DriveSimulationMode ToDriveSimulationMode(this IProperty<BelneVel.Atoms.KinematicMachine.DriveSimulationMode> prop)
        {
            if (!prop.Exists)
            {
                return DriveSimulationMode.Undefined;
            }
            switch (prop.Value)
            {
                case BelneVel.Atoms.KinematicMachine.DriveSimulationMode.Simulation: return DriveSimulationMode.Simulation;
                case BelneVel.Atoms.KinematicMachine.DriveSimulationMode.Real: return DriveSimulationMode.Real;
                // As with the axis type, only a missing property maps to Undefined; an unmapped
                // enum value throws.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Converts a <see cref="IProperty{T}">property</see> of type <see cref="SlaveType"/> to a <see cref="DriveSlaveType"/>.
        /// </summary>
        /// <returns>The <see cref="DriveSlaveType"/>.</returns>
        private static DriveSlaveType ToDriveSlaveType(this IProperty<SlaveType> prop)
        {
            if (!prop.Exists)
            {
                // A missing slave type is treated as MasterSynchron, not as an undefined value, so
                // it is indistinguishable from an explicit MasterSynchron after conversion.
                return DriveSlaveType.MasterSynchron;
            }
            switch (prop.Value)
            {
                case SlaveType.MasterSynchron: return DriveSlaveType.MasterSynchron;
                case SlaveType.SlaveSynchron: return DriveSlaveType.SlaveSynchron;
                // The source names differ from the target names: Asynchron becomes MasterAsynchron
                // and AsynchronReverse becomes SlaveAsynchron. Keep these pairs aligned if either
                // enum changes.
                case SlaveType.Asynchron: return DriveSlaveType.MasterAsynchron;
                case SlaveType.AsynchronReverse: return DriveSlaveType.SlaveAsynchron;
                // Any enum value not listed here, for example one added later to SlaveType, stops
                // the whole drive conversion with an exception.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        #endregion Non-Public Methods
    }
}
