namespace BelneVel.Krl2.Analysers
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Xml.Serialization;

    // HINT: This interface is necessary for the serialization and should not be removed.
    public interface IAnalyserSetting
    {
        /// <summary>
        /// Gets or sets a value representing the Analyser.
        /// </summary>
        [XmlAttribute("Analyzer")]
        [Description("The Analyzer that is responsible for the message")]
        [Category("Analysis")]
        string Analyser { get; set; }

        /// <summary>
        /// Gets or sets a value representing the Message Description.
        /// </summary>
        [XmlAttribute("MessageDescription")]
        [Description("The description of the message")]
        [Category("Analysis")]
        string MessageDescription { get; set; }

        /// <summary>
        /// Gets or gets a value representing the Message ID that is the value declared in the [Result(...)] attribute.
        /// </summary>
        [XmlAttribute("MessageId")]
        [Description("The Id the message can be uniquely identified.")]
        [Category("Analysis")]
        string MessageId { get; set; }

        /// <summary>
        /// Gets or gets a value representing the Message Name that is the value declared in the [Result(...)] attribute.
        /// </summary>
        [XmlAttribute("MessageName")]
        [Description("The name of the message")]
        [Category("Analysis")]
        string MessageName { get; set; }

        /// <summary>
        /// Gets or sets a value representing the result type.
        /// </summary>
        [XmlAttribute("ResultType")]
        [Description("The ResultType of the message")]
        [Category("Analysis")]
        AnalyserResultType ResultType { get; set; }
    }
}
