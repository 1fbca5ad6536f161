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

        /// <summary>
        /// Gets or sets the resource id of the application's icon (the common resource service gives the icon).
        /// </summary>
        public string ApplicationIcon { get; set; }

        /// <summary>
        /// Gets or sets whether the user interface is laid out for touch input.
        /// </summary>
        public bool IsTouchable { get; set; }
    }
}
