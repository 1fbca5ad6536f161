/*
 * Maps safety-configuration models from BelneVel.Interfaces.Safety into the contract DTOs. Each
 * method reads one model, wraps each typed value with its unit through the private AsValueObject
 * helper, converts model enums to contract enums by numeric cast, and passes the results to a DTO
 * constructor. The methods share no state and need no call order. One model can feed several
 * views: ISafetyAxis yields axis-monitoring, braking-before-restricted-areas and
 * reference-position DTOs, and ISafetyMonitoringSpace yields six different DTOs. Tool mapping
 * reuses the sphere overload of AsDto for each of the tool's spheres.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;
using LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData;
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;
using BelneVel.Interfaces.Safety;
using System;
using System.Linq;

namespace LanviTix.SafetyConfiguration.DTOs
{
    /// <summary>
    /// Internal, so these mappings can be called only from inside this assembly.
    /// </summary>
    internal static class DtoExtensions
    {
        // --- Safety Axis DTO Mapping Methods ---
        internal static IAxisMonitoringAxisDto AsAxisMonitoringDto(this ISafetyAxis axisModel)
        {
            // Map value objects
            var brakeTime = axisModel.BrakeTime.AsValueObject();
            // Each AsValueObject call pairs the model's current value with its unit, so the DTO
            // carries units instead of bare numbers.
            var reducedVelocity = axisModel.ReducedVelocity.AsValueObject();
            var reducedVelocityT1 = axisModel.ReducedVelocityT1.AsValueObject();
            var tolerance = axisModel.Tolerance.AsValueObject();
            var isSimulatedAxis = axisModel.IsSimulatedAxis;
            var isCouplingAxis = axisModel.IsCouplingAxis;
            // The DTO numbers coupling groups one above the model index: index 0 gives group
            // number 1, and index 2 gives 3.
            var couplingGroupNumber = (uint)axisModel.CouplingGroupIndex + 1;

            // Create a set for the monitored safety stop axis groups
            var monitoredGroups = new System.Collections.Generic.HashSet<uint>();

            // Each of the six flags adds its own fixed group number. With groups 1 and 4 enabled
            // the set is {1, 4}, and with none enabled it stays empty rather than null.
            if (axisModel.MonitorSafetyStopAxisGroup1Enabled) monitoredGroups.Add(1);
            if (axisModel.MonitorSafetyStopAxisGroup2Enabled) monitoredGroups.Add(2);
            if (axisModel.MonitorSafetyStopAxisGroup3Enabled) monitoredGroups.Add(3);
            if (axisModel.MonitorSafetyStopAxisGroup4Enabled) monitoredGroups.Add(4);
            if (axisModel.MonitorSafetyStopAxisGroup5Enabled) monitoredGroups.Add(5);
            if (axisModel.MonitorSafetyStopAxisGroup6Enabled) monitoredGroups.Add(6);

            // The set goes in as an IReadOnlyCollection<uint>, and the model's MonitoringEnabled
            // flag becomes the DTO's reduced-velocity-monitored flag.
            return new SafetyAxisAxisMonitoringDto(
                axisModel.SafeGridAxisNumber,
                axisModel.AxisName,
                brakeTime,
                axisModel.InterpolatorAxisNumber,
                axisModel.IsLinear,
                axisModel.MonitoringEnabled.CurrentBoolValue,
                reducedVelocity,
                reducedVelocityT1,
                tolerance,
                monitoredGroups,
                isSimulatedAxis,
                isCouplingAxis,
                couplingGroupNumber);
        }

        internal static IBrakingBeforeRestrictedAreasAxisDto AsBbraDto(this ISafetyAxis axisModel)
        {
            // Map value objects
            var brakeRampGradient = axisModel.BrakeRampGradient.AsValueObject();
            // RampStopGroup is taken as its raw value and gets no unit, unlike the ramp gradient.
            var rampStopGroup = axisModel.RampStopGroup.Value;
            var isRampStopApproved = axisModel.IsRampStopApproved;
            var isSimulatedAxis = axisModel.IsSimulatedAxis;
            var isCouplingAxis = axisModel.IsCouplingAxis;
            // This uses the same one-above-index numbering as AsAxisMonitoringDto, so both axis
            // views report the same group number.
            var couplingGroupNumber = (uint)axisModel.CouplingGroupIndex + 1;

            return new SafetyAxisBrakingBeforeRestrictedAreasDto(
                axisModel.SafeGridAxisNumber,
                axisModel.AxisName,
                axisModel.InterpolatorAxisNumber,
                axisModel.IsLinear,
                brakeRampGradient,
                rampStopGroup,
                isRampStopApproved,
                isSimulatedAxis,
                isCouplingAxis,
                couplingGroupNumber);
        }

        // --- Safety Space DTO Mapping Methods ---
        internal static ISafetySpaceCartesianOriginOrientationDto AsCartesianOriginOrientationDto(this ISafetyMonitoringSpace spaceModel)
        {
            // Map value objects
            var originA = spaceModel.OriginA.AsValueObject();
            var originB = spaceModel.OriginB.AsValueObject();
            var originC = spaceModel.OriginC.AsValueObject();

            // SpaceNumber is cast to uint and WorkspaceReference to the contract enum. The enum
            // cast goes by numeric value and does not check that the value is defined in
            // SpaceReferenceSystem.
            return new SafetySpaceCartesianOriginOrientationDto(
                (uint)spaceModel.SpaceNumber,
                originA,
                originB,
                originC,
                (Contracts.Enums.SpaceReferenceSystem)spaceModel.WorkspaceReference.Value);
        }

        internal static ISafetySpaceCartesianOriginPositionDto AsCartesianOriginPositionDto(this ISafetyMonitoringSpace spaceModel)
        {
            // Map value objects
            var originX = spaceModel.OriginX.AsValueObject();
            var originY = spaceModel.OriginY.AsValueObject();
            var originZ = spaceModel.OriginZ.AsValueObject();

            // This is built like the orientation DTO and carries the same space number and
            // reference system.
            return new SafetySpaceCartesianOriginPositionDto(
                (uint)spaceModel.SpaceNumber,
                originX,
                originY,
                originZ,
                (Contracts.Enums.SpaceReferenceSystem)spaceModel.WorkspaceReference.Value);
        }

        /// <summary>
        /// Reads the three Cartesian reference coordinates from axis data as a whole, not from a
        /// single axis, so the DTO has no axis or space number.
        /// </summary>
        internal static ICartesianReferencePositionDto AsCartesianReferencePositionDto(this ISafetyAxisData referencePositionModel)
        {
            // Map value objects
            var referencePositionX = referencePositionModel.CartesianReferencePositionX.AsValueObject();
            var referencePositionY = referencePositionModel.CartesianReferencePositionY.AsValueObject();
            var referencePositionZ = referencePositionModel.CartesianReferencePositionZ.AsValueObject();

            return new CartesianReferencePositionDto(referencePositionX, referencePositionY, referencePositionZ);
        }

        internal static ISafetySpaceCartesianSizeDto AsCartesianSizeDto(this ISafetyMonitoringSpace spaceModel)
        {
            // Map value objects
            var xMax = spaceModel.XMax.AsValueObject();
            var yMax = spaceModel.YMax.AsValueObject();
            var zMax = spaceModel.ZMax.AsValueObject();
            var xMin = spaceModel.XMin.AsValueObject();
            var yMin = spaceModel.YMin.AsValueObject();
            var zMin = spaceModel.ZMin.AsValueObject();

            // The bounds are read max-first above but are handed over as X max, X min, Y max, Y
            // min, Z max and Z min, one pair per axis.
            return new SafetySpaceCartesianSizeDto(
                (uint)spaceModel.SpaceNumber,
                xMax,
                xMin,
                yMax,
                yMin,
                zMax,
                zMin);
        }

        // --- Cell Space DTO Mapping Methods ---
        internal static ICellSpaceDto AsCellSpaceDto(this ISafetySpaceData spaceDataModel)
        {
            // Map value objects
            var zMax = spaceDataModel.ZMax.AsValueObject();
            // Only the vertical limits come from space data. Corners are mapped separately by the
            // ISafetyPolygonNode overload of AsDto, which yields ICellSpaceCornerDto.
            var zMin = spaceDataModel.ZMin.AsValueObject();

            return new CellSpaceDto(zMax, zMin);
        }

        internal static ISafetyPeripherySafetyIdsDto AsDto(this ISafetyIdData model)
        {
            // The FsoeId fills the DTO's EtherCAT slot and the ProfisafeId its PROFINET slot, with
            // the two active flags following the same pairing.
            return new SafetyPeripherySafetyIdsDto(
                model.FsoeId.Value,
                model.ProfisafeId.Value,
                model.FsoeIsActive,
                model.ProfisafeIsActive);
        }

        internal static ISafetyPeripherySafetyNetworkDto AsDto(this ISafetyNetworkData model)
        {
            // The null-conditional reads pass null for a missing IP address, date or time instead
            // of throwing, so any of the DTO's strings may be null.
            return new SafetyPeripherySafetyNetworkDto(
                model.IpAddress?.Value,
                model.SnnDate?.Value,
                model.SnnTime?.Value);
        }

        internal static ISafetyPeripheryCipSafetyDto AsDto(this ICipSafetyData model)
        {
            // The checksum passes through unchanged, and LastChanged becomes the DTO's Timestamp.
            return new SafetyPeripheryCipSafetyDto(
                model.Checksum,
                model.LastChanged);
        }

        // --- Tool Safety DTO Mapping Methods ---
        internal static ISafetyToolDtoWithValueObjects AsDto(this ISafetyTool toolModel)
        {
            // Map value objects
            var tcpX = toolModel.TcpX.AsValueObject();
            var tcpY = toolModel.TcpY.AsValueObject();
            var tcpZ = toolModel.TcpZ.AsValueObject();

            // Cast and Select are deferred, so spheres are mapped only when the sequence is
            // enumerated, and each enumeration walks Spheres again and builds new sphere DTOs. An
            // element that is not an IDynamicSafetyToolSphere throws InvalidCastException at that
            // point. The method group resolves to the sphere overload of AsDto.
            var spheres = toolModel.Spheres.Cast<IDynamicSafetyToolSphere>().Select(AsDto);

            return new SafetyToolDto(
                toolModel.ToolNumber,
                toolModel.Name,
                toolModel.Activation.CurrentBoolValue,
                tcpX,
                tcpY,
                tcpZ,
                spheres);
        }

        internal static ISafetyInterfaceDto AsDto(this ISafetyInterfaceData model)
        {
            // Only the interface key is used, and it is wrapped in a new CommunicationInterface
            // for the DTO.
            return new SafetyInterfaceDto(new CommunicationInterface(model.SafetyInterfaceKey));
        }

        internal static IAxisRangeDto AsDto(this ISafetySingleAxisRange rangeModel)
        {
            // Map value objects
            var lowerBound = rangeModel.LowerBound.AsValueObject();
            var upperBound = rangeModel.UpperBound.AsValueObject();

            // The axis is referenced by its SafeGridAxisNumber rather than embedded, so the range
            // DTO carries only that number and the two bounds.
            return new AxisRangeDto(rangeModel.AxisRef.SafeGridAxisNumber, lowerBound, upperBound);
        }

        internal static ISafetyToolSphereDtoWithValueObjects AsDto(this IDynamicSafetyToolSphere sphereModel)
        {
            // Map value objects
            var radius = sphereModel.Radius.AsValueObject();
            var centerX = sphereModel.CenterX.AsValueObject();
            var centerY = sphereModel.CenterY.AsValueObject();
            var centerZ = sphereModel.CenterZ.AsValueObject();

            // Map dynamic parameter
            var monitoringActive = sphereModel.MonitoringEnabled.CurrentBoolValue;

            // The dynamic MonitoringEnabled parameter contributes only its current boolean. The
            // centre coordinates go before the radius in this call, the reverse of the reading
            // order above.
            return new SafetyToolSphereDto(
                sphereModel.LocalSphereNumber,
                sphereModel.SphereName,
                monitoringActive,
                centerX,
                centerY,
                centerZ,
                radius);
        }

        internal static ISafetySpaceDto AsDto(this ISafetyMonitoringSpace spaceModel)
        {
            // Activation and RangeType go through numeric casts that do not check the values are
            // defined in the contract enums. IsProtectedSpace contributes its current boolean, and
            // the name contributes its plain value.
            return new SafetySpaceDto(
                (uint)spaceModel.SpaceNumber,
                (Contracts.Enums.SpaceActivation)spaceModel.Activation.Value,
                spaceModel.IsProtectedSpace.CurrentBoolValue,
                (Contracts.Enums.SpaceRangeType)spaceModel.RangeType.Value,
                spaceModel.NameValue.Value);
        }

        internal static ICellSpaceCornerDto AsDto(this ISafetyPolygonNode cornerModel)
        {
            // Map value objects
            var x = cornerModel.X.AsValueObject();
            var y = cornerModel.Y.AsValueObject();

            // The node Index is cast to uint, and together with x and y it places one corner.
            return new CellSpaceCornerDto((uint)cornerModel.Index, x, y);
        }

        internal static ISafetyConfigMetaDataDto AsDto(this IProjectMetaData metadataModel)
        {
            // ProjectName becomes the configuration name, while the activation code, last-modified
            // time and version pass through unchanged.
            return new SafetyConfigMetaDataDto(
                metadataModel.ProjectName.Value,
                metadataModel.ActivationCode,
                metadataModel.LastModified, 
                metadataModel.Version);
        }
               
        internal static ISafetyPeripheryDataDto AsPeripheryDto(this ICommonSafetyData peripheryDataModel)
        {
            // RescueSystemEnabled fills the DTO's safetyStop1Enabled parameter and
            // SecondBrakeEnabled its secondBrakeControlEnabled parameter. The three enum casts are
            // numeric and unchecked.
            return new SafetyPeripheryDataDto((Contracts.Enums.CustomerInterfaceType)peripheryDataModel.CustomerInterface.Value,
                                              (Contracts.Enums.OperatorSafetyAck)peripheryDataModel.OperatorSafetyAcknowledge.Value,
                                              (Contracts.Enums.Us2PeripheralContactor)peripheryDataModel.PeripheralContactor.Value,
                                              peripheryDataModel.RescueSystemEnabled.CurrentBoolValue,
                                              peripheryDataModel.SecondBrakeEnabled.CurrentBoolValue);
        }

        internal static IReferencePositionAxisDto AsReferencePositionDto(this ISafetyAxis axisModel)
        {
            // Map value objects
            var referencePosition = axisModel.ReferenceAdjustmentPosition.AsValueObject();

            // ReferenceAdjustmentPosition is wrapped with its unit as the reference position.
            // AdjustmentPosition and MinRefDistance pass as bare values, and AdjustmentPosition
            // fills the mastering-position slot.
            return new SafetyAxisReferencePositionDto(
                axisModel.SafeGridAxisNumber,
                axisModel.AxisName,
                axisModel.InterpolatorAxisNumber,
                axisModel.IsExternalAxis,
                axisModel.ReferenceGroup.Value,
                referencePosition,
                axisModel.AdjustmentPosition,
                axisModel.MinRefDistance);
        }

        internal static ISafetySpaceStoppingDto AsStoppingDto(this ISafetyMonitoringSpace spaceModel)
        {
            // Both stopping options contribute their current booleans and are keyed by the space
            // number.
            return new SafetySpaceStoppingDto(
                (uint)spaceModel.SpaceNumber,
                spaceModel.StopAtBoundaries.CurrentBoolValue,
                spaceModel.StopOnMissingMasteringTest.CurrentBoolValue);
        }

        internal static ISafetySpaceVelocityDto AsVelocityDto(this ISafetyMonitoringSpace spaceModel)
        {
            // Map value objects
            var maximumVelocity = spaceModel.MaximumVelocity.AsValueObject();

            // The velocity limit keeps its unit, and MaximumVelocityValidIf is cast to the
            // contract enum by value.
            return new SafetySpaceVelocityDto(
                (uint)spaceModel.SpaceNumber,
                maximumVelocity,
                (Contracts.Enums.SpaceVMaxValidIf)spaceModel.MaximumVelocityValidIf.Value);
        }

        internal static ICartesianVelocityDto AsVelocityDto(this ICommonSafetyData velocityModel)
        {
            // Map value objects
            var cartesianVelocityGlobal = velocityModel.CartesianVelocityGlobal.AsValueObject();
            var cartesianVelocityTcp = velocityModel.CartesianVelocityTcp.AsValueObject();
            var cartesianVelocityTcpT1 = velocityModel.CartesianVelocityTcpT1.AsValueObject();

            // The monitoring switch is a plain boolean, while the three velocity limits carry
            // units.
            return new CartesianVelocityDto(velocityModel.CartesianMonitoringEnabled.CurrentBoolValue,
                                            cartesianVelocityGlobal,
                                            cartesianVelocityTcp,
                                            cartesianVelocityTcpT1);
        }

        internal static IAxesVelocityDto AsVelocityDto(this ISafetyAxisData velocityModel)
        {
            // Map value objects
            var globalAxisVelocityLinear = velocityModel.GlobalAxisVelocityLinear.AsValueObject();
            var globalAxisVelocityRotational = velocityModel.GlobalAxisVelocityRotational.AsValueObject();

            // The linear and rotational limits stay separate, each with its own unit.
            return new AxesVelocityDto(globalAxisVelocityLinear, globalAxisVelocityRotational);
        }


        // --- Utility to convert from BelneVel value objects into Contract value objects---
        /// <summary>
        /// Helper method to convert UI model ITypedValueData{T} into Contract IValueObject{T}
        /// </summary>
        private static IValueObject<T> AsValueObject<T>(this ITypedValueData<T> valueData)
        {
            // The ValueObject receives only the value and unit read at this moment, not the model
            // object itself.
            return new ValueObject<T>(valueData.Value, valueData.Unit);
        }
    }
}
