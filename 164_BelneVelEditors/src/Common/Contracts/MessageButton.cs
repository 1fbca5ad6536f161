namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    /// Values are the same as the WPF MessageBoxButton members, so a direct cast maps them; value 2
    /// is left out.
    /// </summary>
    public enum MessageButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4,
        // Names of the other version: OK/Cancel, and Yes with a second button that refuses (shown as Yes/No).
        OkCancel = OKCancel,
        YesCancel = YesNo
    }
}
