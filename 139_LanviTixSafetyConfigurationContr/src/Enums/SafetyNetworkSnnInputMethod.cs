namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// Values are implicitly 0, 1 and 2; reordering the members changes them.
    /// </summary>
    public enum SafetyNetworkSnnInputMethod
    {
        Formatted,

        Hexadecimal,

        Decimal,

        // The name the safety configuration UI (049) reads for the formatted date input.
        Date = Formatted
    }
}
