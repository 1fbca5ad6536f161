/*
 * Describes the setting for one analyser message. Each property is mapped to an XML attribute for
 * XmlSerializer and carries a Description and Category for designer or property-grid display.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelneVel.Krl.Analysers
{
    /// <summary>
    /// An interface that represents an analyzer setting of a certain message of an certain analyzer 
    /// </summary>
    public interface IAnalyserSetting
    {
        [XmlAttribute("Analyzer")]
        [Description("The Analyzer that is responsible for the message")]
        [Category("Analysis")]
         string Analyser { get; set; }

        /// <summary>
        /// Its description says this Id identifies the message uniquely, but nothing in the
        /// interface enforces that.
        /// </summary>
        [XmlAttribute("MessageId")]
        [Description("The Id the message can be uniquely identified.")]
        [Category("Analysis")]
         string MessageId { get; set; }

        [XmlAttribute("MessageName")]
        [Description("The name of the message")]
        [Category("Analysis")]
         string MessageName { get; set; }

        [XmlAttribute("MessageDescription")]
        [Description("The description of the message")]
        [Category("Analysis")]
         string MessageDescription { get; set; }

        /// <summary>
        /// XmlSerializer writes an enum as its member name, for example Warning, and not as its
        /// number.
        /// </summary>
        [XmlAttribute("ResultType")]
        [Description("The ResultType of the message")]
        [Category("Analysis")]
         AnalyserResultType ResultType { get; set; }

    }
}
