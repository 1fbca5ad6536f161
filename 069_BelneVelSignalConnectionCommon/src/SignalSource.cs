namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes the source of a signal.
    /// </summary>
    public enum SignalSource
    {
        /// <summary>
        /// Unknown source.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// MultiProg project.
        /// </summary>
        Multiprog = 1,

        /// <summary>
        /// Fieldbus.
        /// </summary>
        Fieldbus = 2,

        /// <summary>
        /// Variable.
        /// </summary>
        Variable = 3,

        /// <summary>
        /// Analog IOs.
        /// </summary>
        AnalogIos = 4,

        /// <summary>
        /// Digital IOs.
        /// </summary>
        DigitalIos = 5,

        /// <summary>
        /// Binary IOs.
        /// </summary>
        BinaryIos = 6,
    }
}
