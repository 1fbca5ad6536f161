namespace BelneVel.BrisaLio.Controls
{
    /// <summary>
    /// Icon size flags of SHGetFileInfo (SHGFI_LARGEICON, SHGFI_SMALLICON).
    /// </summary>
    internal enum IconTypes : uint
    {
        LargeIcon = 0x000000000,
        SmallIcon = 0x000000001,
    }
}
