/*
 * Registers how machine common properties and drive data are filled in, by adding entries to
 * Mappings that pair an integer part id with a delegate computing that part for a given target
 * type. The ids come from enums such as CommonPropertyParts, DrivePropertyParts,
 * DriveSlavePropertiesParts and DriveProperties, cast to int. Registration only stores the
 * delegates; none of them runs here. For drives, one group builds slave drives and their nested
 * slave properties. Another group reads per-drive values from two sources, the axis file and the
 * tool motor, which each delegate looks up again from its own context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using static Landalia.MachineConfig.Catalogs.Machines.MadaTreeValueMapper;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public partial class MadaTreeValueMapper : ValueMapperBase
    {
        #region Common Properties

        /// <summary>
        /// Adds the MachineCommonProperties entries. The ramp-stop and supply-requirement getters
        /// ignore the context, so their values do not depend on which machine node is being mapped,
        /// while the other getters take the context.
        /// </summary>
        private void RegisterCommonPropertiesMappings()
        {
            Mappings.RegisterComplete<MachineCommonProperties, Boolean>(
                (int)CommonPropertyParts.RampStopApproved,
                ctx => GetRampStopApproved());

            Mappings.RegisterComplete<MachineCommonProperties, Boolean>(
                (int)CommonPropertyParts.RampStopCustomerApproved,
                ctx => GetRampStopCustomerApproved());

            // ToArray turns the sequence into a String[] when the delegate runs, so the registered
            // value type matches. Later reads of the array do not call GetAdditionalComponents
            // again.
            Mappings.RegisterComplete<MachineCommonProperties, String[]>(
                (int)CommonPropertyParts.AdditionalComponents,
                ctx => GetAdditionalComponents(ctx).ToArray());

            Mappings.RegisterComplete<MachineCommonProperties, MachineSupplyRequirements>(
                (int)CommonPropertyParts.SupplyRequirements,
                ctx => GetSupplyRequirements());

            Mappings.RegisterComplete<MachineCommonProperties, String>(
                (int)CommonPropertyParts.PreferredRdc,
                GetPreferredRdc);

            Mappings.RegisterComplete<MachineCommonProperties, IDictionary<string, string>>(
                (int)CommonPropertyParts.AdditionalProperties,
                GetAdditionalProperties);

            // The result is a nullable Boolean, so the mapping can yield null as well as true or
            // false.
            Mappings.RegisterComplete<MachineCommonProperties, Boolean?>(
                (int)CommonPropertyParts.UseDynamicModel,
                ctx => GetUseDynamicModel(ctx));

            Mappings.RegisterComplete<MachineCommonProperties, string>(
                            (int)CommonPropertyParts.ModelControlledFile,
                            GetModelControlledFile);
            
        }
        #endregion

        #region Drives

        /// <summary>
        /// Adds the Drive, DriveSlaveProperties, DriveProperties and AdditionalBrakeProperties
        /// entries. Entries registered with Register supply a delegate that returns a
        /// MappingResult. Entries registered with RegisterComplete supply a delegate that returns
        /// the typed value directly.
        /// </summary>
        private void RegisterDriveMappings()
        {
            // CreateSlaveDrives is given as func, so it returns a MappingResult instead of a plain
            // value, unlike the typed getters further down.
            Mappings.Register<Drive>(
                (int)DrivePropertyParts.Slave,
                func: CreateSlaveDrives);

            // The SlaveProperties part returns MappingResult.NotHandled() instead of building
            // anything. The nested SlaveProperties_SlaveProperties part registered next is where
            // CreateSlaveProperties runs.
            Mappings.Register<Drive>(
                (int)DrivePropertyParts.SlaveProperties,
                func: ctx => MappingResult.NotHandled());

            Mappings.Register<Drive>(
                (int)DrivePropertyParts.SlaveProperties_SlaveProperties,
                func: CreateSlaveProperties);

            // The slave-type, lag, reversion, torque-ratio and tensioning getters are passed as
            // method groups that take the context. All except the slave type produce nullable
            // values.
            Mappings.RegisterComplete<DriveSlaveProperties, DriveSlaveType>(
                (int)DriveSlavePropertiesParts.SlaveType,
                GetDriveSlaveType);

            Mappings.RegisterComplete<DriveSlaveProperties, Double?>(
                (int)DriveSlavePropertiesParts.SlavePositionLag,
                GetSlavePositionLag);

            Mappings.RegisterComplete<DriveSlaveProperties, Boolean?>(
                (int)DriveSlavePropertiesParts.SlaveReversion,
                GetSlaveReversion);

            Mappings.RegisterComplete<DriveSlaveProperties, Double?>(
                (int)DriveSlavePropertiesParts.SlaveSpeedLag,
                GetSlaveSpeedLag);

            Mappings.RegisterComplete<DriveSlaveProperties, Double?>(
                (int)DriveSlavePropertiesParts.SlaveTorqueRatio,
                GetSlaveTorqueRatio);

            Mappings.RegisterComplete<DriveSlaveProperties, Double?>(
                (int)DriveSlavePropertiesParts.SlaveTensioning,
                GetSlaveTensioning);

            // EKO tensioning is not read by a plain getter. It goes through WhenEkoDataAvailable
            // closed over EkoSlaveTension, and that method's MappingResult decides the outcome.
            Mappings.Register<DriveSlaveProperties>(
                (int)DriveSlavePropertiesParts.SlaveEKOTensioning,
                WhenEkoDataAvailable<EkoSlaveTension>);

            Mappings.RegisterComplete<Drive, DriveFilters>(
                (int)DrivePropertyParts.Filters,
                GetDriveFilters);

            // ToArray snapshots the control parameters when the delegate runs, so the stored
            // IEnumerable is an array and not a lazy query over GetControlParameters.
            Mappings.RegisterComplete<Model.Drive, IEnumerable<DriveControlParameter>>((int)DrivePropertyParts.ControlParameters,
                ctx => GetControlParameters(ctx).ToArray());

            // This entry targets Model.Drive but takes its key from DriveProperties, not
            // DrivePropertyParts. The global HD-FTC entry below is keyed the same way.
            Mappings.RegisterComplete<Model.Drive, IEnumerable<DriveControlParameter>>((int)DriveProperties.HDFTCParams,
                ctx => GetControlHdFtcParameters(ctx).ToArray());

            Mappings.RegisterComplete<Model.Drive, IEnumerable<DriveGlobalControlParameter>>((int)DrivePropertyParts.GlobalControlParameters,
                GetGlobalControlParameters);

            Mappings.RegisterComplete<Drive, IEnumerable<DriveGlobalControlParameter>>((int)DriveProperties.HDFTCGlobalParams,
                GetGlobalControlHdFtcParameters);

            Mappings.RegisterComplete<Model.Drive, MotorServoData>((int)DriveProperties.MotorServoData,
                GetMotorServoData);

            // From here on, each DriveProperties value is read by calling GetAxisFile or
            // GetToolMotor anew for that one property, then walking a fixed member path. For
            // example, the act timing delay resolves as GetAxisFile(context).Delay.ActValue. Apart
            // from the additional-brake entries, these paths use plain member access with no
            // null-conditional operators.
            Mappings.RegisterComplete<Model.DriveProperties, DriveAxisTypeExecution>((int)DriveProperties.AxisDataType,
                context => GetAxisFile(context).AxisData.Type);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoActTimingDelay,
                context => GetAxisFile(context).Delay.ActValue);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoCmdTimingDelay,
                context => GetAxisFile(context).Delay.CmdValue);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoExternalInertiaFactor,
                context => GetToolMotor(context).ExtTorqueOfInertia);

            Mappings.RegisterComplete<Model.DriveProperties, Int32>((int)DriveProperties.AxisMessageDisable,
                context => GetAxisFile(context).AxisData.MessageDisable);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoPositionLag,
                context => GetToolMotor(context).Monitoring.PositionLag);

            Mappings.RegisterComplete<Model.DriveProperties, Boolean>((int)DriveProperties.AxisInversionPosition,
                                context => GetAxisFile(context).Inversion.Position);

            Mappings.RegisterComplete<Model.DriveProperties, Boolean>((int)DriveProperties.AxisInversionTorque,
                                            context => GetAxisFile(context).Inversion.Torque);

            Mappings.RegisterComplete<Model.DriveProperties, Boolean>((int)DriveProperties.AxisInversionVelocity,
                                context => GetAxisFile(context).Inversion.Velocity);

            // The KT characteristic is exposed as a nullable bool, so it can be null when
            // GetToolMotor(context).KtCharacteristic holds no value.
            Mappings.RegisterComplete<Model.DriveProperties, bool?>((int)DriveProperties.MotorServoKTCharacteristicPresent,
                                context => GetToolMotor(context).KtCharacteristic);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoLimitCurrent,
                                Context => GetToolMotor(Context).Limit.Current);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoLimitsSpeed,
                                context => GetToolMotor(context).Limit.Speed);

            Mappings.RegisterComplete<Model.DriveProperties, String>((int)DriveProperties.AxisMasteringChannelName,
                                            context => GetAxisFile(context).Mastering.ChannelName);

            Mappings.RegisterComplete<Model.DriveProperties, String>((int)DriveProperties.AxisMasteringType,
                                context => GetAxisFile(context).Mastering.Type);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MaximalEnergy,
                                context => GetToolMotor(context).MaximalEnergy);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoPositionLagSoft,
                                context => GetToolMotor(context).Monitoring.PositionLagSoft);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoSpeed,
                                context => GetToolMotor(context).Monitoring.Speed);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoSpeedLag,
                                context => GetToolMotor(context).Monitoring.SpeedLag);

            Mappings.RegisterComplete<Model.DriveProperties, DriveSimulationMode>((int)DriveProperties.AxisSimulationMode,
                                context => GetAxisFile(context).AxisData.Simulation);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoStopTime,
                                            context => GetToolMotor(context).RampStopTime);

            Mappings.RegisterComplete<Model.DriveProperties, Double>((int)DriveProperties.MotorServoUpTime,
                                context => GetToolMotor(context).RampUpTimeUnderLoad);

            // ContinuousCurrent, ContinuousCurrentTime, RampStopTimeWithBrake and SwbTrqFactor are
            // registered as Double?, matching tool-motor members that can carry no value.
            Mappings.RegisterComplete<Model.DriveProperties, Double?>((int)DriveProperties.ContinuousCurrent,
                                    context => GetToolMotor(context).ContinuousCurrent);

            Mappings.RegisterComplete<Model.DriveProperties, Double?>((int)DriveProperties.ContinuousCurrentTime,
                                    context => GetToolMotor(context).ContinuousCurrentTime);

            Mappings.RegisterComplete<Model.DriveProperties, Double?>((int)DriveProperties.RampStopTimeWithBrake,
                                    context => GetToolMotor(context).RampStopTimeWithBrake);

            Mappings.RegisterComplete<Model.DriveProperties, Double?>((int)DriveProperties.SwbTrqFactor,
                                    context => GetToolMotor(context).SwbTrqFactor);

            // The additional-brake node uses Register with GetAdditionalBrakeProperties, which
            // returns a MappingResult for the AdditionalBrakeProperties object. The brake fields
            // below are then mapped onto that object.
            Mappings.Register<Model.DriveProperties>((int)DriveProperties.MotorAdditionalBrake,
                                            GetAdditionalBrakeProperties);

            // AdditionalBrake is read with ?., so when the tool motor has no additional brake,
            // each of the five brake values is null. For example, a null AdditionalBrake makes
            // CloseTime map to a null Double? instead of throwing.
            Mappings.RegisterComplete<AdditionalBrakeProperties, Double?>((int)DriveProperties.AdditionalBrakeClosingTime,
                                            context => GetToolMotor(context).AdditionalBrake?.CloseTime);

            Mappings.RegisterComplete<AdditionalBrakeProperties, Double?>((int)DriveProperties.AdditionalBrakeOpeningTime,
                                            context => GetToolMotor(context).AdditionalBrake?.OpenTime);

            Mappings.RegisterComplete<AdditionalBrakeProperties, Double?>((int)DriveProperties.AdditionalBrakeDelayTime,
                                            context => GetToolMotor(context).AdditionalBrake?.DelayTime);

            Mappings.RegisterComplete<AdditionalBrakeProperties, Double?>((int)DriveProperties.AdditionalBrakeHoldingTorque,
                                            context => GetToolMotor(context).AdditionalBrake?.HoldingTorque);

            // The value registered as AdditionalBrakeShortCircuitStopAllowed is read from
            // DisableShortCircuitStop and returned without change. It is null when AdditionalBrake
            // is null.
            Mappings.RegisterComplete<AdditionalBrakeProperties, Boolean?>((int)DriveProperties.AdditionalBrakeShortCircuitStopAllowed,
                                            context => GetToolMotor(context).AdditionalBrake?.DisableShortCircuitStop);
        }
        #endregion
    }
}
