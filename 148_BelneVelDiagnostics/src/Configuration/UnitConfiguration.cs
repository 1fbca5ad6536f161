/*
 * Unit definitions read from XML: each Unit names a flag set of unit systems, a physical quantity,
 * a symbol, a scale and an offset, and whether it is the default for its systems. Validate rejects
 * a unit with no system, no symbol or a zero scale.
 */
using Syritia.Components;
using BelneVel.Contracts.Monitoring;
using System;
using System.Xml.Serialization;

namespace BelneVel.Diagnostics.Configuration
{
    [Flags]
    public enum UnitSystems
    {
        None = 0,
        Metric = 1,
        Imperial = 2,
        US = 4,
        /// <summary>
        /// English equals Imperial|US (2|4), so a single unit can serve both systems.
        /// </summary>
        English  = 6,
        /// <summary>
        /// All is Metric|Imperial|US = 1|2|4 = 7.
        /// </summary>
        All = 7
    }

    public class Unit
    {
        [XmlAttribute("system")]
        public UnitSystems UnitSystem { get; set; }

        [XmlAttribute("quantity")]
        public PhysicalQuantity Quantity { get; set; }

        [XmlAttribute("default")]
        public bool IsDefaultUnitForSystem { get; set; }
        
        [XmlAttribute("symbol")]
        public string Symbol { get; set; }

        /// <summary>
        /// A measurement of the base unit is multiplied by this value to acquire the measure in this unit
        /// </summary>
        [XmlAttribute("scale")]
        public double ScaleFactor { get; set; }

        [XmlAttribute("offset")]
        public double Offset { get; set; }

        internal void Validate()
        {
            if (UnitSystem == UnitSystems.None) throw new InvalidConfigFileException();
            if (Symbol == null) throw new InvalidConfigFileException();
            // Because base measurements are multiplied by the scale, a zero scale would map every
            // value to zero.
            if (ScaleFactor == 0) throw new InvalidConfigFileException();
        }
    }
}
