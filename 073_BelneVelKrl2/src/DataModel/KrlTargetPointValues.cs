namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Invalid is zero, so a default value reads as Invalid.
    /// </summary>
    [KrlTypeName("TARGET_PT_VALUES", Declaration = "ENUM TARGET_PT_VALUES INVALID, INTERPOLATE, EXTRAPOLATE")]
    public enum KrlTargetPointValues
    {
        Invalid = 0,
        Interpolate = 1,

        /// <summary>The name another version of the model gives #INTERPOLATE (declared after it, so the value still prints as INTERPOLATE).</summary>
        Comp = 1,
        Extrapolate = 2
    }
}
