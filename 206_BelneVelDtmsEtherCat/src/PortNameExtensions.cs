namespace BelneVel.Dtms.EtherCat
{
    using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;

    /// <summary>
    /// The previous-port value of a port letter.
    /// </summary>
    internal static class PortNameExtensions
    {
        /// <summary>
        /// The port of a letter: "B", "C", "D" (any case); Unknown for any other text (port "A"
        /// is a device's input and never a previous port).
        /// </summary>
        internal static port ToPort(this string portName)
        {
            switch (portName?.Trim().ToUpperInvariant())
            {
                case "B":
                    return port.B;
                case "C":
                    return port.C;
                case "D":
                    return port.D;
                default:
                    return port.Unknown;
            }
        }
    }
}
