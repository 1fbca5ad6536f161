/*
 * Describes a pedestal for XmlSerializer, storing its height, weight and rotation angles as
 * attributes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace Landalia.MachineConfig.Files.LinearUnitMetadata
{
    public class Pedestal
    {
        [XmlAttribute("Height")]
        public int Height { get; set; }

        /// <summary>
        /// Rotations is not serialised directly; RotationsText carries it as one comma-separated
        /// attribute.
        /// </summary>
        [XmlIgnore()]
        public IEnumerable<double> Rotations { get; set; }

        [XmlAttribute("Rotations")]
        public string RotationsText
        {
            // Null when Rotations was never set, so the attribute is omitted.
            get { return Rotations == null ? null : string.Join(",", Rotations.Select(r => r.ToString(CultureInfo.InvariantCulture))); }
            set
            {
                // Splits on commas and parses each trimmed part with the invariant culture, so "0,
                // 90,180" gives 0, 90 and 180. Select is deferred, so parsing runs only when
                // Rotations is enumerated.
                this.Rotations = value.Split(',').Select(s => double.Parse(s.Trim(), CultureInfo.InvariantCulture));
            }
        }

        [XmlAttribute("Weight")]
        public float Weight { get; set; }
    }
}
