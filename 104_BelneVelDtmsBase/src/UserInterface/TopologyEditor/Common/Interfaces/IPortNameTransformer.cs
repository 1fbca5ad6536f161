namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// This interface represents methods for transforming port names.
    /// </summary>
    public interface IPortNameTransformer
    {
        /// <summary>
        /// Converts a station name and a port name to a name which is readable by humans.
        /// </summary>
        /// <param name="stationName">The device.</param>
        /// <param name="portName">Name of the port.</param>
        string ToPortFullName(string stationName, string portName);
    }
}
