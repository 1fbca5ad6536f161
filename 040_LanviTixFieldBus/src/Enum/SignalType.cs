namespace LanviTix.FieldBus.Enum
{
    public enum SignalType
    {
        /// <summary>
        /// None applies to signals with no specific type.
        /// </summary>
        None,
        Analog,
        Digital,
        SimSignal
    }
}
