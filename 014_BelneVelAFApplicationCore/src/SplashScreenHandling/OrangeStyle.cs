namespace BelneVel.AFApplicationCore.SplashScreenHandling
{
/// <summary>
/// Splash screen styles. The ordinal is the number in the style key, for example Active gives
/// 'OrangeStyle1', so reordering changes which style is used.
/// </summary>
public enum OrangeStyle
{
    /// <summary>
    /// Style 0: Inactive  ('OrangeStyle0' is resource/style key)
    /// </summary>
    Inactive,
    /// <summary>
    /// Style 1: Active('OrangeStyle1' is resource/style key)
    /// </summary>
    Active,
    /// <summary>
    /// Style 2: IntermediateProgress1
    /// </summary>
    IntermediateProgress1,
    /// <summary>
    /// Style 3: IntermediateProgress2
    /// </summary>
    IntermediateProgress2,
    /// <summary>
    /// Style 4: IntermediateProgress3
    /// </summary>
    IntermediateProgress3,
    /// <summary>
    /// Style 5: Progress
    /// </summary>
    Progress,
    /// <summary>
    /// Style 6: CorporateDesign
    /// </summary>
    CorporateDesign,
    /// <summary>
    /// Style 7: CorporateDesignModern
    /// </summary>
    CorporateDesignModern
}
}
