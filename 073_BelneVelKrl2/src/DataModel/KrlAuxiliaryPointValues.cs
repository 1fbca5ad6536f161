namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Invalid is zero, so a default value reads as Invalid.
    /// </summary>
    [KrlTypeName("AUX_PT_VALUES")]
    public enum KrlAuxiliaryPointValues
    {
        Invalid = 0,
        Consider = 1,
        Ignore = 2,
        Interpolate = 3
    }
}
