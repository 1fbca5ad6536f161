/*
 * An immutable struct that holds one axis's reference-position settings.
 * DtoExtensions.AsReferencePositionDto builds it from ISafetyAxis.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetyAxisReferencePositionDto : IReferencePositionAxisDto
    {
        public SafetyAxisReferencePositionDto(uint axisId,
                                              string axisName,
                                              int interpolatorNumber,
                                              bool isExternal,
                                              uint referenceGroup,
                                              IValueObject<double> referencePosition,
                                              double masteringPosition,
                                              double minRefDistance)
        {
            AxisId = axisId;
            AxisName = axisName;
            InterpolatorNumber = interpolatorNumber;
            IsExternal = isExternal;
            ReferenceGroup = referenceGroup;
            ReferencePosition = referencePosition;
            // Receives the model's AdjustmentPosition, while ReferencePosition comes from
            // ReferenceAdjustmentPosition.
            MasteringPosition = masteringPosition;
            MinRefDistance = minRefDistance;
        }

        public uint AxisId { get; }

        public string AxisName { get; }

        public int InterpolatorNumber { get; }

        public bool IsExternal { get; }

        /// <summary>
        /// The raw ReferenceGroup value from the model.
        /// </summary>
        public uint ReferenceGroup { get; }

        /// <summary>
        /// This is the only position that carries a unit, since MasteringPosition and
        /// MinRefDistance are bare doubles.
        /// </summary>
        public IValueObject<double> ReferencePosition { get; }

        public double MasteringPosition { get; }

        public double MinRefDistance { get; }

    }
}
