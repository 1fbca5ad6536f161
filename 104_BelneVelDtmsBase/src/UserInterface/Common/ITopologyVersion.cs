using System;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Base.UserInterface.Common
{
    /// <summary>
    /// This interface is for getting the version of the topology view's version.
    /// The version must be stored in a xml file and loaded always before the topology view's configurations.
    /// </summary>
    /// <seealso cref="System.Xml.Serialization.IXmlSerializable" />
    public interface ITopologyVersion : IXmlSerializable
    {
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        int Version { get; }
    }
}
