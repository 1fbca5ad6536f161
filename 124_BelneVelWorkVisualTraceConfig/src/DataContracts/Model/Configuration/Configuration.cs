/*
 * XML contract of a trace configuration for XmlSerializer. A Trace root holds record time,
 * pre-trigger, base name, one Modules element and any number of Trigger elements. Each Module
 * lists its name, rate and channel numbers. The constructors create the collections, so a new or
 * deserialized object never starts with a null list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration
{
    [XmlRoot("Trigger")]
    public class ConfigurationTrigger
    {
        [XmlElement("ModuleName")]
        public string ModuleName { get; set; }
        [XmlElement("ID")]
        public int ID { get; set; }
        [XmlElement("Param1")]
        public int Param1 { get; set; }
        /// <summary>
        /// XmlSerializer treats a bool property named after a member plus Specified as that
        /// member's presence flag. When it is false, Param1 is left out on save, and on load it
        /// becomes true only if the element was present.
        /// </summary>
        [XmlIgnore]
        public bool Param1Specified { get; set; }
        [XmlElement("Param2")]
        public int Param2 { get; set; }
        [XmlIgnore]
        public bool Param2Specified { get; set; }
        [XmlElement("Param3")]
        public double Param3 { get; set; }
        [XmlIgnore]
        public bool Param3Specified { get; set; }
        [XmlElement("Param4")]
        public double Param4 { get; set; }
        [XmlIgnore]
        public bool Param4Specified { get; set; }
    }

    [XmlRoot("Module")]
    public class Module
    {
        public Module()
        {
            Channel = new List<int>();
        }

        [XmlElement("Name")]
        public string Name { get; set; }
        [XmlElement("Rate")]
        public double Rate { get; set; }
        /// <summary>
        /// Each channel number is written as its own repeated Channel element inside Module, with
        /// no wrapping list element.
        /// </summary>
        [XmlElement("Channel", typeof(int))]
        public List<int> Channel { get; set; }
    }

    [XmlRoot("Modules")]
    public class Modules
    {
        public Modules()
        {
            Module = new List<Module>();
        }

        [XmlElement("Module", typeof(Module))]
        public List<Module> Module { get; set; }
    }

    [XmlRoot("Trace")]
    public class TraceConfiguration
    {
        /// <summary>
        /// Triggers are written directly under Trace as repeated Trigger elements, while modules
        /// sit inside one Modules wrapper element.
        /// </summary>
        public TraceConfiguration()
        {
            Triggers = new List<ConfigurationTrigger>();
            Modules = new Modules();
        }

        [XmlElement("Time")]
        public double Time { get; set; }
        [XmlElement("PreTrigger")]
        public int PreTrigger { get; set; }
        [XmlElement("Basename")]
        public string Basename { get; set; }
        [XmlElement("Modules")]
        public Modules Modules { get; set; }
        [XmlElement("Trigger", typeof(ConfigurationTrigger))]
        public List<ConfigurationTrigger> Triggers { get; set; }
    }
}
