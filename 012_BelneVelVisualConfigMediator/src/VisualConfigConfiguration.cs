/*
 * XML-serialized component configuration with root element VisualConfigConfiguration, adding an
 * attribute for the application help file path.
 */
using System.Xml.Serialization;
using Syritia.Components;
using System.ComponentModel;

namespace BelneVel.VisualConfig.Mediator
{
    [XmlRoot("VisualConfigConfiguration")]
    public class VisualConfigConfiguration : SyritiaComponentConfiguration
    {
        #region " XmlAttributes "

        /// <summary>
        /// The initial value matches DefaultValue, so XmlSerializer leaves the attribute out when
        /// the value is unchanged.
        /// </summary>
        private string applicationHelpFile = string.Empty;
        [XmlAttribute("ApplicationHelpFile")]
        [DefaultValue(@"")]
        [Description("The path to the help file of the application")]
        [Category("General")]
        public string ApplicationHelpFile
        {
            get { return this.applicationHelpFile; }
            set { this.applicationHelpFile = value; }
        }


        #endregion
    }
}
