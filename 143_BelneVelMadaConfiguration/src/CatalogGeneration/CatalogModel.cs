/*
 * Maps a linear unit catalog entry to XML for XmlSerializer: a LinearUnit root with weight and
 * rotation-support attributes, a list of variations, and for each variation a list of pedestals
 * with patches. Pedestal keeps its rotations as numbers but serializes them through a
 * comma-separated text attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BelneVel.CodeGeneration.Patching;


namespace BelneVel.MadaConfiguration.CatalogGeneration
{
    [XmlRoot("LinearUnit")]
    public class LinearUnit
    {
        public LinearUnit()
        {
            Variations = new List<Variation>();
        }

        [XmlAttribute("CarriageWeight")]
        public int CarriageWeight { get; set; }

        [XmlAttribute("SupportsCarriageRotation")]
        public bool SupportsCarriageRotation { get; set; }

        [XmlAttribute("TenderCarriageWeight")]
        public float TenderCarriageWeight { get; set; }

        [XmlArray("Variations"), XmlArrayItem("Variation")]
        public List<Variation> Variations { get; set; }
    }
    
    public class Variation 
    {
        /// <summary>
        /// Without an Xml attribute marker, XmlSerializer writes Filter as a child element, not as
        /// an attribute.
        /// </summary>
        public string Filter { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlArray("Pedestals")]
        [XmlArrayItem("Pedestal")]
        public List<Pedestal> Pedestals { get; set; }
 
        [XmlAttribute("Series")]
        public string Series { get; set; }
    }

    public class Pedestal
    {
        [XmlAttribute("Height")]
        public int Height { get; set; }

        [XmlArray("Patches")]
        [XmlArrayItem("Patch")]
        public List<Patch> Patches { get; set; }

        /// <summary>
        /// Not serialized itself; RotationsText carries it.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<double> Rotations { set; get; }
        
        [XmlAttribute("Rotations")]
            public string RotationsText  
        {
            get
            {
                // Null when Rotations was never set, so the attribute is omitted.
                return Rotations == null ? null : string.Join(",", Rotations);
            }
            set
            {
                // Parses with the current culture, and lazily: Select defers double.Parse, so bad
                // text such as "1,x" throws only when Rotations is enumerated, and again on each
                // enumeration. "0, 90" gives 0 and 90.
                Rotations = value.Split(',').Select(s => double.Parse(s.Trim()));
            } 
        }
        [XmlAttribute("Weight")]
        public float Weight { get; set; }
    }

}
