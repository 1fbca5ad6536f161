namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Parameter ids of braking before restricted areas.
    /// </summary>
    public interface IBrakingBeforeRestrictedAreasParameter
    {
        string EnabledId { get; }

        string GetAxisBrakeRampGradientId(uint axisNumber);

        string GetAxisRampStopGroupId(uint axisNumber);
    }
}
