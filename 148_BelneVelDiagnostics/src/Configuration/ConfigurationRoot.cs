/*
 * Root of the XML diagnostics configuration, read through XmlSerializer, holding the topology view
 * and the unit definitions. Validate checks the topology first, then each unit, then that every
 * physical quantity has exactly one default unit in each of the Metric, Imperial and US systems.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.Components;
using BelneVel.Contracts.Monitoring;
using System.Xml.Serialization;

namespace BelneVel.Diagnostics.Configuration
{
    [XmlRoot("DiagnosticsConfiguration")]
    public class ConfigurationRoot
    {
        [XmlElement]
        public TopologyViewConfiguration TopologyView { get; set; }

        [XmlArray("Units")]
        [XmlArrayItem("Unit")]
        public Collection<Unit> Units { get; set; }

        internal void Validate()
        {
            TopologyView.Validate();

            // Every PhysicalQuantity value starts with no systems covered, so the indexer lookups
            // below always find a key for a defined enum value.
            IDictionary<PhysicalQuantity, UnitSystems> systems = new Dictionary<PhysicalQuantity, UnitSystems>();
            foreach (PhysicalQuantity quantity in Enum.GetValues(typeof(PhysicalQuantity)))
            {
                systems.Add(quantity, UnitSystems.None);
            }

            foreach (Unit unit in this.Units)
            {
                unit.Validate();
                if (unit.IsDefaultUnitForSystem)
                {
                    // A default unit that overlaps systems already claimed throws; for example, an
                    // English (6) default after a US (4) default overlaps in 4, which is US.
                    if ((systems[unit.Quantity] & unit.UnitSystem) != 0)
                    {
                        throw new InvalidConfigFileException("Quantity " + unit.Quantity + " has ambigious default units in unit system " + (systems[unit.Quantity] & unit.UnitSystem));
                    }
                    systems[unit.Quantity] = systems[unit.Quantity] | unit.UnitSystem;
                }
            }
            
            foreach (PhysicalQuantity quantity in Enum.GetValues(typeof(PhysicalQuantity)))
            {
                // For example, coverage Metric|US = 5 differs from All = 7, and 5 ^ 7 = 2 reports
                // Imperial as the missing system.
                if (systems[quantity] != UnitSystems.All)
                {
                    throw new InvalidConfigFileException("Quantity " + quantity + " has no default unit for " + (systems[quantity] ^ UnitSystems.All));
                }
            }
        }
    }
}
