/*
 * Holds a fixed table of physical layer entries, each pairing a GUID, a PhysicalLayers value and a
 * display name. The table is built once as a static array, and since the constructor and the
 * property setters are private, its entries are the only instances that exist and they cannot be
 * changed from outside the class. Lookups go through Get, which searches the table by layer value
 * and hands back the shared entry rather than a copy.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BelneVel.Dtms.Common
{
    /// <summary>
    /// Contains a list of physical layers described with the LANDALIA GUID's (not the DALSATRA GUID's!).
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "The conflicting type is in the BelneVel.Dtms.Specification, namespace BelneVel.Dtms.Common ")]
    public class PhysicalLayerDescription
    {
        /// <summary>
        /// Order in this array matters because some layer values appear more than once.
        /// EthernetBaseFLFD is used by the entries named "10BASEFLFD", "10BASEFXHD" and
        /// "10BASEFXFD", and GigabitEthernetBaseXHD and GigabitEthernetBaseXFD each appear twice.
        /// Get returns only the earliest match, so the later duplicates can never be reached by
        /// layer, and reordering rows changes which GUID and name a caller gets. Layers that are
        /// missing from the array yield no entry at all.
        /// </summary>
        private static readonly PhysicalLayerDescription[] Description =
            {
                new PhysicalLayerDescription { Guid = new Guid("D0ABD88D-E175-421C-A9A8-DF61E6EE2FE9"), PhysicalLayer = PhysicalLayers.EBusBackPlane, Name = "EBus backplane" },
                new PhysicalLayerDescription { Guid = new Guid("D0ABD88E-E175-421C-A9A8-DF61E6EE2FE9"), PhysicalLayer = PhysicalLayers.EBusCable, Name = "EBus cable" },
                new PhysicalLayerDescription { Guid = new Guid("307DD808-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.EthernetBaseT, Name = "10BASET" },
                new PhysicalLayerDescription { Guid = new Guid("307DD809-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.EthernetBaseTXHD, Name = "10BASETXHD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD80A-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.EthernetBaseTXFD, Name = "10BASETXFD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD80B-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.EthernetBaseFLHD, Name = "10BASEFLHD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD80C-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.EthernetBaseFLFD, Name = "10BASEFLFD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD80D-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.EthernetBaseFLFD, Name = "10BASEFXHD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD80E-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.EthernetBaseFLFD, Name = "10BASEFXFD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD80F-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.FastEthernetBaseTXHD, Name = "100BASETXHD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD810-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.FastEthernetBaseTXFD, Name = "100BASETXFD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD811-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.FastEthernetBaseFXHD, Name = "100BASEFXHD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD812-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.FastEthernetBaseFXFD, Name = "100BASEFXFD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD813-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.FastEthernetBaseLX10, Name = "100BASELX10" },
                new PhysicalLayerDescription { Guid = new Guid("307DD814-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.FastEthernetBasePX10, Name = "100BASEPX10" },
                new PhysicalLayerDescription { Guid = new Guid("307DD815-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.GigabitEthernetBaseXHD, Name = "1000BASEXHD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD816-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.GigabitEthernetBaseXFD, Name = "1000BASEXFD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD817-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.GigabitEthernetBaseLXHD, Name = "1000BASELXHD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD818-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.GigabitEthernetBaseLXFD, Name = "1000BASELXFD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD819-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.GigabitEthernetBaseXHD, Name = "1000BASELXHD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD81A-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.GigabitEthernetBaseXFD, Name = "1000BASELXFD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD81B-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.GigabitEthernetBaseTHD, Name = "1000BASETHD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD81C-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.GigabitEthernetBaseTFD, Name = "1000BASETFD" },
                new PhysicalLayerDescription { Guid = new Guid("307DD81D-C010-11DB-90E7-0002B3ECDCBE"), PhysicalLayer = PhysicalLayers.TenGigabitEthernetBaseFX, Name = "10GigBASEFX" } 
            };

        /// <summary>
        /// Being private, this constructor lets only the initializers in the table above create
        /// descriptions. Callers therefore cannot build an entry with an arbitrary GUID or name and
        /// must obtain one through Get.
        /// </summary>
        private PhysicalLayerDescription()
        {
        }

        /// <summary>
        /// Gets the GUID.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the physical layer.
        /// </summary>
        public PhysicalLayers PhysicalLayer { get; private set; }

        /// <summary>
        /// Gets all information for the physical layer.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <returns>The description.</returns>
        public static PhysicalLayerDescription Get(PhysicalLayers layer)
        {
            // This is a linear scan that stops at the first entry whose layer equals the argument.
            // FirstOrDefault returns null when no entry matches, so callers must check the result
            // before they read Guid or Name. For example,
            // Get(PhysicalLayers.GigabitEthernetBaseXHD) matches the entry named "1000BASEXHD"
            // first and never reaches the later one named "1000BASELXHD".
            return Description.FirstOrDefault(candidate => candidate.PhysicalLayer == layer);
        }
    }
}
