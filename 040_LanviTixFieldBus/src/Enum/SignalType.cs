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
        SimSignal,
        // Names of the WorkVisual fieldbus integration (120): a boolean signal is digital, an integer one analog.
        Bool = Digital,
        Int = Analog
    }
}
