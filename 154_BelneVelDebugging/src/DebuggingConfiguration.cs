using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Main configuration section for addon debugging plus all major features
    /// like run, single stepping, stop, reset ...
    /// </summary>
    public class DebuggingConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// The name of the XML sections this configuration is read from.
        /// </summary>
        public static readonly string SectionName = "BelneVel.Debugging.Debug";

        /// <summary>
        /// Gets or sets the allow activate editors.
        /// </summary>
        /// <value>The allow activate editors.</value>
        [XmlAttribute]
        public bool AllowActivateEditors { get; set; }

        /// <summary>
        /// Flag for whether it is possible to open screens from the addons
        /// </summary>
        [XmlAttribute]
        public bool AllowOpenEditors { get; set; }

        /// <summary>
        /// Flag for enabling source code scrolling. If it is disabled, editor
        /// will only display program which is currently executing on relevant interpreter.
        /// </summary>
        [XmlAttribute]
        public bool AllowScroll { get; set; }

        /// <summary>
        /// Gets or sets the show advance run pointer.
        /// </summary>
        /// <value>The show advance run pointer.</value>
        [XmlAttribute]
        public bool ShowAdvanceRunPointer { get; set; }

        /// <summary>
        /// Gets or sets the show call stack.
        /// </summary>
        /// <value>The show call stack.</value>
        [XmlAttribute]
        public bool ShowCallStack { get; set; }

        /// <summary>
        /// Gets or sets the show program run pointer.
        /// </summary>
        /// <value>The show program run pointer.</value>
        [XmlAttribute]
        public bool ShowProgramRunPointer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether synchronization is required.
        /// </summary>
        /// <value>The requires synchronization flag.</value>
        [XmlAttribute]
        public bool RequiresSynchronization { get; set; }

        /// <summary>
        /// Gets the default debugger configuration.
        /// </summary>
        /// <returns>Default debugger configuration.</returns>
        public static DebuggingConfiguration GetDefault()
        {
            // The three Allow flags stay false here. When the section is read from XML, any
            // missing attribute leaves its flag false, because these defaults apply only through
            // GetDefault.
            return new DebuggingConfiguration() { ShowAdvanceRunPointer = true, ShowCallStack = true, ShowProgramRunPointer = true, RequiresSynchronization = true };
        }
    }
}
