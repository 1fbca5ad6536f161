namespace BelneVel.BrisaLio.Controls
{
    /// <summary>
    /// Look of a <see cref="BrisaLioButton"/>.
    /// </summary>
    public enum ButtonAppearance
    {
        WindowsXP,
        OfficeXP,
        Engineering,
    }
}
