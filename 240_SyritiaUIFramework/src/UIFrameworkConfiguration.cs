using System.Drawing;
using System.Xml.Serialization;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The settings of the user interface that the application sets at start.
    /// </summary>
    public class UIFrameworkConfiguration
    {
        public string ApplicationName { get; set; }

        [XmlIgnore]
        public Icon ApplicationIcon { get; set; }

        /// <summary>
        /// Gets or sets whether the user interface is laid out for touch input.
        /// </summary>
        public bool IsTouchable { get; set; }
    }
}
