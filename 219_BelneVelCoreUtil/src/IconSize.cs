namespace BelneVel.CoreUtil
{
    /// <summary>
    /// The size of a shell icon: 16x16 or 32x32.
    /// </summary>
    public enum IconSize
    {
        Small,
        Large
    }
}
