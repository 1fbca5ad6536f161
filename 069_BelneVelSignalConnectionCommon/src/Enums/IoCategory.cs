namespace BelneVel.SignalConnection.Common.Enums
{
    /// <summary>
    /// Describes io categories of signals like digital in.
    /// </summary>
    public enum IoCategory
    {
        /// <summary>
        /// Unknown io type.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Digital input.
        /// </summary>
        DigitalIn,

        /// <summary>
        /// Digital output.
        /// </summary>
        DigitalOut,

        /// <summary>
        /// Analog input.
        /// </summary>
        AnalogIn,

        /// <summary>
        /// Analog output.
        /// </summary>
        AnalogOut,
        // Names used by the XML generation.
        DigitalInput = DigitalIn,
        DigitalOutput = DigitalOut,
        AnalogInput = AnalogIn,
        AnalogOutput = AnalogOut,
    }
}
