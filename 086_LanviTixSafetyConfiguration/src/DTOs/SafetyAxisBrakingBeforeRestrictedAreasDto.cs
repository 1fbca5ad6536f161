/*
 * An immutable struct that holds one axis's braking-before-restricted-areas data.
 * DtoExtensions.AsBbraDto builds it and returns it boxed as IBrakingBeforeRestrictedAreasAxisDto.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;

namespace LanviTix.SafetyConfiguration.DTOs
{
    /// <summary>
    /// The properties are get-only and set once in the constructor. A default instance leaves
    /// AxisName and BrakeRampGradient null and every number zero.
    /// </summary>
    internal readonly struct SafetyAxisBrakingBeforeRestrictedAreasDto : IBrakingBeforeRestrictedAreasAxisDto
    {
        public SafetyAxisBrakingBeforeRestrictedAreasDto(uint axisId,
                                                         string axisName,
                                                         int interpolatorNumber,
                                                         bool isLinear,
                                                         IValueObject<double> brakeRampGradient,
                                                         uint rampStopGroup,
                                                         bool isRampStopApproved,
                                                         bool isSimulated,
                                                         bool isCoupling,
                                                         uint couplingGroupNumber)
        {
            AxisId = axisId;
            AxisName = axisName;
            InterpolatorNumber = interpolatorNumber;
            IsLinear = isLinear;
            BrakeRampGradient = brakeRampGradient;
            RampStopGroup = rampStopGroup;
            IsRampStopApproved = isRampStopApproved;
            IsSimulated = isSimulated;
            IsCoupling = isCoupling;
            CouplingGroupNumber = couplingGroupNumber;
        }

        public uint AxisId { get; }

        public string AxisName { get; }

        /// <summary>
        /// Carries the value and its unit together, while the other numeric properties are bare.
        /// </summary>
        public IValueObject<double> BrakeRampGradient { get; }

        /// <summary>
        /// One above the model's coupling-group index, matching the number in the axis-monitoring
        /// DTO for the same axis.
        /// </summary>
        public uint CouplingGroupNumber { get; }

        public bool IsCoupling { get; }

        public int InterpolatorNumber { get; }

        public bool IsLinear { get; }

        public bool IsRampStopApproved { get; }

        public bool IsSimulated { get; }

        /// <summary>
        /// The raw RampStopGroup value from the model, with no unit.
        /// </summary>
        public uint RampStopGroup { get; }
    }
}
