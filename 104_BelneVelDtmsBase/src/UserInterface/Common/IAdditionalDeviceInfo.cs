using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Base.UserInterface.Common
{
    /// <summary>
    /// This interface represents a class with additional information of a device
    /// </summary>
    /// <seealso cref="System.Xml.Serialization.IXmlSerializable" />
    public interface IAdditionalDeviceInfo : IXmlSerializable
    {
        /// <summary>
        /// Gets or sets the system tag.
        /// </summary>
        /// <value>
        /// The system tag.
        /// </value>
        string SystemTag { get; set; }

        /// <summary>
        /// Gets or sets the x - coordinate.
        /// </summary>
        /// <value>
        /// The x.
        /// </value>
        double X { get; set; }

        /// <summary>
        /// Gets or sets the y - coordinate.
        /// </summary>
        /// <value>
        /// The y - coordinate.
        /// </value>
        double Y { get; set; }
    }
}
