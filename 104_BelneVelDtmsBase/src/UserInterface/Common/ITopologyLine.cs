using System.Xml.Serialization;

namespace BelneVel.Dtms.Base.UserInterface.Common
{
    /// <summary>
    /// This interface represents a topology line.
    /// </summary>
    /// <seealso cref="System.Xml.Serialization.IXmlSerializable" />
    public interface ITopologyLine : IXmlSerializable
    {
        /// <summary>
        /// Gets the name of the topology line.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the route serialized as string.
        /// </summary>
        /// <value>
        /// The topology line serialized as string.
        /// </value>
        string RouteSerialized { get; }

        /// <summary>
        /// Gets the route.
        /// </summary>
        /// <returns>The route or null, if serialization fails.</returns>
        Route GetRoute();
    }
}
