using System.Xml.Serialization;

namespace BelneVel.Trace.Config.Model.Config
{
    /// <summary>
    /// A trigger of a trace configuration: module, trigger id and parameter values.
    /// </summary>
    public class Trigger
    {
        public string ModuleName { get; set; }

        public int ID { get; set; }

        [XmlElement("Parameter")]
        public string[] Parameter { get; set; } = new string[0];
    }
}
