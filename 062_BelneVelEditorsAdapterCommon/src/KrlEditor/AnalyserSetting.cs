using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;
using BelneVel.Krl2.Analysers;

namespace BelneVel.EditorsAdapter.Common.KrlEditor
{
    /// <summary>
    /// Serializable class for Analyser Settings
    /// </summary>
    [XmlRoot("AnalyserSetting")]
    public class AnalyserSetting :
        SyritiaComponentConfigurationListItem, IAnalyserSetting
    {
        /// <summary>
        /// Starts as an empty string rather than null, so a setting built without a message id can
        /// still serve as a dictionary key in AnalyserSettings.
        /// </summary>
        private string messageId = string.Empty;

        /// <summary>
        /// Gets or sets the analyser.
        /// </summary>
        /// <value>
        /// The analyser.
        /// </value>
        [XmlAttribute("Analyzer")]
        [Description("The Analyzer that is responsible for the message")]
        [Category("Analysis")]
        public string Analyser { get; set; }

        /// <summary>
        /// Gets or sets the message id.
        /// </summary>
        /// <value>
        /// The message id.
        /// </value>
        [XmlAttribute("MessageId")]
        [Description("The Id the message can be uniquely identified.")]
        [Category("Analysis")]
        public string MessageId
        {
            get { return this.messageId; }
            set { this.messageId = value; }
        }

        /// <summary>
        /// Gets or sets the name of the message.
        /// </summary>
        /// <value>
        /// The name of the message.
        /// </value>
        [XmlAttribute("MessageName")]
        [Description("The name of the message")]
        [Category("Analysis")]
        public string MessageName { get; set; }

        /// <summary>
        /// Gets or sets the message description.
        /// </summary>
        /// <value>
        /// The message description.
        /// </value>
        [XmlAttribute("MessageDescription")]
        [Description("The description of the message")]
        [Category("Analysis")]
        public string MessageDescription { get; set; }

        /// <summary>
        /// Gets or sets the type of the result.
        /// </summary>
        /// <value>
        /// The type of the result.
        /// </value>
        [XmlAttribute("ResultType")]
        [Description("The ResultType of the message")]
        [Category("Analysis")]
        public AnalyserResultType ResultType { get; set; }
    }
}
