namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// Values are implicitly 0, 1 and 2; reordering the members changes them.
    /// </summary>
    public enum SafetyNetworkSnnInputMethod
    {
        Formatted,

        Hexadecimal,

        Decimal
    }
}
