/*
 * Maps each bus protocol to its fixed Guid, namespace prefix, XML schema file names and physical
 * layers, and finds a description by protocol, by Guid, or by the default namespace of a fieldbus
 * frame XML. Every lookup walks one static list from the front and returns the first match. Lookup
 * by protocol and by physical layer Guid throw when nothing matches. Lookup by Guid and by frame
 * instead create an Unknown description, append it to the shared list and return it, so the list
 * grows at run time and later lookups can find those entries. PhysicalLayerFromGuid reads the same
 * list and resolves each listed layer through PhysicalLayerDescription.
 */
namespace BelneVel.Dtms.Common
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml.Linq;

    public class BusProtocolDescription
    {
        /// <summary>
        /// Every lookup in this class searches this one table, front to back, and returns the first
        /// hit, so order matters once Unknown entries are appended after the 14 built-in ones.
        /// ProfibusDpV0, ProfibusDpV1 and Hart share the "pbs" prefix and the Profibus ident
        /// schemas, so only their communication schema names tell them apart in GetByFieldbusframe.
        /// Entries with an empty communication schema can be found by protocol or Guid but never by
        /// a frame. The list is shared by all callers and written to by the Unknown paths.
        /// </summary>
        private static readonly List<BusProtocolDescription> Descriptions = new List<BusProtocolDescription>
                                                                                {
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            // Of the built-in entries only EtherCAT and
                                                                                            // ProfinetIO list physical layers, so only their
                                                                                            // layers can be found through PhysicalLayerFromGuid;
                                                                                            // all the others carry a zero-length array.
                                                                                            Protocol = BusProtocols.EtherCAT,
                                                                                            Guid = EtherCAT,
                                                                                            PhysicalLayers = new[] { BelneVel.Dtms.Common.PhysicalLayers.FastEthernetBaseTXFD, BelneVel.Dtms.Common.PhysicalLayers.EBusCable, BelneVel.Dtms.Common.PhysicalLayers.EBusBackPlane },
                                                                                            NamespacePrefix = "ecat",
                                                                                            IdentSchema = "FDTEtherCATIdentSchema.xml",
                                                                                            ScanIdentSchema = "FDTEtherCATScanIdentSchema.xml",
                                                                                            CommunicatonSchema = "FDTEtherCATCommunicationSchema.xml"
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            Protocol = BusProtocols.EtherCATEni,
                                                                                            Guid = EtherCATEni,
                                                                                            PhysicalLayers = new PhysicalLayers[] { },
                                                                                            NamespacePrefix = "rwr",
                                                                                            IdentSchema = string.Empty,
                                                                                            ScanIdentSchema = string.Empty,
                                                                                            CommunicatonSchema = string.Empty
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            Protocol = BusProtocols.ProfibusDpV0,
                                                                                            Guid = ProfibusDpV0,
                                                                                            PhysicalLayers = new PhysicalLayers[] { },
                                                                                            NamespacePrefix = "pbs",
                                                                                            IdentSchema = "FDTProfibusIdentSchema.xml",
                                                                                            ScanIdentSchema = "FDTProfibusScanIdentSchema.xml",
                                                                                            CommunicatonSchema = "FDTProfibusDPV0CommunicationSchema.xml"
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            Protocol = BusProtocols.ProfibusDpV1,
                                                                                            Guid = ProfibusDpV1,
                                                                                            PhysicalLayers = new PhysicalLayers[] { },
                                                                                            NamespacePrefix = "pbs",
                                                                                            IdentSchema = "FDTProfibusIdentSchema.xml",
                                                                                            ScanIdentSchema = "FDTProfibusScanIdentSchema.xml",
                                                                                            CommunicatonSchema = "FDTProfibusDPV1CommunicationSchema.xml"
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            Protocol = BusProtocols.Hart,
                                                                                            Guid = Hart,
                                                                                            PhysicalLayers = new PhysicalLayers[] { },
                                                                                            NamespacePrefix = "pbs",
                                                                                            IdentSchema = "FDTProfibusIdentSchema.xml",
                                                                                            ScanIdentSchema = "FDTProfibusScanIdentSchema.xml",
                                                                                            CommunicatonSchema = "FDTHARTCommunicationSchema.xml"
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            Protocol = BusProtocols.InterbusPcp,
                                                                                            Guid = InterbusPcp,
                                                                                            PhysicalLayers = new PhysicalLayers[] { },
                                                                                            NamespacePrefix = "ibs",
                                                                                            IdentSchema = "FDTInterbusIdentSchema.xml",
                                                                                            ScanIdentSchema = "FDTInterbusScanIdentSchema.xml",
                                                                                            CommunicatonSchema = "FDTInterbusPCPCommunicationSchema.xml"
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            Protocol = BusProtocols.IP,
                                                                                            Guid = IP,
                                                                                            PhysicalLayers = new PhysicalLayers[] { },
                                                                                            NamespacePrefix = "ip",
                                                                                            IdentSchema = "FDTIPIdentSchema.xml",
                                                                                            ScanIdentSchema = "FDTIPScanIdentSchema.xml",
                                                                                            CommunicatonSchema = string.Empty
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            Protocol = BusProtocols.ProfinetIO,
                                                                                            Guid = ProfinetIO,
                                                                                            PhysicalLayers = new[]
                                                                                                                 {
                                                                                                                     BelneVel.Dtms.Common.PhysicalLayers.EthernetBaseT, BelneVel.Dtms.Common.PhysicalLayers.EthernetBaseTXHD, BelneVel.Dtms.Common.PhysicalLayers.EthernetBaseTXFD, BelneVel.Dtms.Common.PhysicalLayers.EthernetBaseFLHD, BelneVel.Dtms.Common.PhysicalLayers.EthernetBaseFLFD, BelneVel.Dtms.Common.PhysicalLayers.EthernetBaseFLFD, BelneVel.Dtms.Common.PhysicalLayers.EthernetBaseFLFD, BelneVel.Dtms.Common.PhysicalLayers.FastEthernetBaseTXHD, BelneVel.Dtms.Common.PhysicalLayers.FastEthernetBaseTXFD,
                                                                                                                     BelneVel.Dtms.Common.PhysicalLayers.FastEthernetBaseFXHD, BelneVel.Dtms.Common.PhysicalLayers.FastEthernetBaseFXFD, BelneVel.Dtms.Common.PhysicalLayers.FastEthernetBaseLX10, BelneVel.Dtms.Common.PhysicalLayers.FastEthernetBasePX10, BelneVel.Dtms.Common.PhysicalLayers.GigabitEthernetBaseXHD, BelneVel.Dtms.Common.PhysicalLayers.GigabitEthernetBaseXFD, BelneVel.Dtms.Common.PhysicalLayers.GigabitEthernetBaseLXHD,
                                                                                                                     BelneVel.Dtms.Common.PhysicalLayers.GigabitEthernetBaseLXFD, BelneVel.Dtms.Common.PhysicalLayers.GigabitEthernetBaseXHD, BelneVel.Dtms.Common.PhysicalLayers.GigabitEthernetBaseXFD, BelneVel.Dtms.Common.PhysicalLayers.GigabitEthernetBaseTHD, BelneVel.Dtms.Common.PhysicalLayers.GigabitEthernetBaseTFD, BelneVel.Dtms.Common.PhysicalLayers.TenGigabitEthernetBaseFX
                                                                                                                 },
                                                                                            NamespacePrefix = "pnio",
                                                                                            IdentSchema = "FDTProfinetIOIdentSchema.xml",
                                                                                            ScanIdentSchema = "FDTProfinetIOScanIdentSchema.xml",
                                                                                            CommunicatonSchema = "FDTProfinetIOCommunicationSchema.xml"
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            Protocol = BusProtocols.DevIO,
                                                                                            Guid = DevIO,
                                                                                            PhysicalLayers = new PhysicalLayers[] { },
                                                                                            NamespacePrefix = "rwr",
                                                                                            IdentSchema = string.Empty,
                                                                                            ScanIdentSchema = string.Empty,
                                                                                            CommunicatonSchema = string.Empty
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                        {
                                                                                            Protocol = BusProtocols.ArcLinkXT,
                                                                                            Guid = ArcLinkXT,
                                                                                            PhysicalLayers = new PhysicalLayers[] { },
                                                                                            NamespacePrefix = "alk",
                                                                                            IdentSchema = string.Empty,
                                                                                            ScanIdentSchema = string.Empty,
                                                                                            CommunicatonSchema = string.Empty
                                                                                        },
                                                                                    new BusProtocolDescription
                                                                                    {
                                                                                        Protocol = BusProtocols.DeviceNet,
                                                                                        Guid = DeviceNet,
                                                                                        PhysicalLayers = new PhysicalLayers[] { },
                                                                                        NamespacePrefix = "cip",
                                                                                        IdentSchema = string.Empty,
                                                                                        ScanIdentSchema = string.Empty,
                                                                                        CommunicatonSchema = "LANDALIADeviceNetCommunicationSchema.xml"
                                                                                    },
                                                                                    new BusProtocolDescription
                                                                                    {
                                                                                        Protocol = BusProtocols.EtherNetIP,
                                                                                        Guid = EtherNetIP,
                                                                                        PhysicalLayers = new PhysicalLayers[] { },
                                                                                        NamespacePrefix = "rwr",
                                                                                        IdentSchema = string.Empty,
                                                                                        ScanIdentSchema = string.Empty,
                                                                                        CommunicatonSchema = string.Empty
                                                                                    },
                                                                                    new BusProtocolDescription
                                                                                    {
                                                                                        Protocol = BusProtocols.ProgrammableFocusing,
                                                                                        Guid = ProgrammableFocusing,
                                                                                        PhysicalLayers = new PhysicalLayers[] { },
                                                                                        NamespacePrefix = "rwr",
                                                                                        IdentSchema = string.Empty,
                                                                                        ScanIdentSchema = string.Empty,
                                                                                        CommunicatonSchema = string.Empty
                                                                                    },
                                                                                    new BusProtocolDescription
                                                                                    {
                                                                                        Protocol = BusProtocols.ProfibusDpV1CP5614,
                                                                                        Guid = ProfibusDpV1CP5614,
                                                                                        PhysicalLayers = new PhysicalLayers[] { },
                                                                                        NamespacePrefix = "pbs",
                                                                                        IdentSchema = string.Empty,
                                                                                        ScanIdentSchema = string.Empty,
                                                                                        CommunicatonSchema = string.Empty
                                                                                    }
                                                                                };

        /// <summary>
        /// The constructor is private, so entries come only from this table or from the Unknown
        /// entries created in Get(Guid) and GetByFieldbusframe. With the private setters, outside
        /// code cannot change an entry's fields after it is built.
        /// </summary>
        private BusProtocolDescription()
        {
        }

        /// <summary>
        /// Each well-known protocol Guid is a static property that parses its string on every read,
        /// and the parsed values compare equal across reads. The table initializer copies them into
        /// each entry's Guid, and that is the value Get(Guid) and ToGuid match against.
        /// </summary>
        public static Guid ArcLinkXT
        {
            get
            {
                return new Guid("82F36AA1-E266-4A51-B336-80645F095B2C");
            }
        }

        public static Guid DeviceNet
        {
            get
            {
                return new Guid("0DC265AA-3E13-433f-8A96-ABE1C2031345");
            }
        }

        public static Guid DevIO
        {
            get
            {
                return new Guid("351491B9-FAE0-45E7-931C-EE6970B49424");
            }
        }

        public static Guid EtherCAT
        {
            get
            {
                return new Guid("F3D5F96F-BB67-4210-9A8A-0D98B4C426DA");
            }
        }

        public static Guid EtherCATEni
        {
            get
            {
                return new Guid("C1768C05-E0B9-4935-9B7D-229846856FD0");
            }
        }

        public static Guid EtherNetIP
        {
            get
            {
                return new Guid("7A4CAFF3-B89F-4E34-8832-04354DE4B77E");
            }
        }

        public static Guid Hart
        {
            get
            {
                return new Guid("036d1498-387b-11d4-86e1-00e0987270b9");
            }
        }

        public static Guid InterbusPcp
        {
            get
            {
                return new Guid("655d3f69-b757-4236-8e80-b0f78023b1dd");
            }
        }

        public static Guid IP
        {
            get
            {
                return new Guid("250ea9ec-6852-42f6-9ede-f30d425a51a8");
            }
        }

        public static Guid ProfibusDpV0
        {
            get
            {
                return new Guid("036d1497-387b-11d4-86e1-00e0987270b9");
            }
        }

        public static Guid ProfibusDpV1
        {
            get
            {
                return new Guid("036d1499-387b-11d4-86e1-00e0987270b9");
            }
        }

        public static Guid ProfibusDpV1CP5614
        {
            get
            {
                return new Guid("1DB71AAB-4EE5-4b6f-B00C-88281DB10B91");
            }
        }

        public static Guid ProfinetIO
        {
            get
            {
                return new Guid("DFC98364-DAB8-493B-BB92-23B3F92FEBCD");
            }
        }

        public static Guid ProgrammableFocusing
        {
            get
            {
                return new Guid("F7A504AC-9636-4a10-989C-048116D89632");
            }
        }

        /// <summary>
        /// This is the file name matched against a frame's xmlns value after an "x-schema:" prefix.
        /// It is empty for protocols without one and null on Unknown entries, which never set it.
        /// </summary>
        public string CommunicatonSchema { get; private set; }

        public Guid Guid { get; private set; }

        /// <summary>
        /// Unknown entries leave IdentSchema, NamespacePrefix and ScanIdentSchema null. Callers
        /// reading these from a Get(Guid) or GetByFieldbusframe result must therefore be ready for
        /// null as well as empty strings.
        /// </summary>
        public string IdentSchema { get; private set; }

        public string NamespacePrefix { get; private set; }

        /// <summary>
        /// This is never null on any entry: the built-ins set an array and Unknown entries get a
        /// zero-length one. That lets PhysicalLayerFromGuid iterate every entry without a null
        /// check.
        /// </summary>
        public PhysicalLayers[] PhysicalLayers { get; private set; }

        public BusProtocols Protocol { get; private set; }

        public string ScanIdentSchema { get; private set; }

        /// <summary>
        /// Linear search that returns the first entry whose Protocol equals the argument.
        /// BusProtocols.Unknown has no built-in entry, so it throws until Get(Guid) or
        /// GetByFieldbusframe has appended one. After that it returns the earliest such entry,
        /// whatever its Guid. ToGuid in BusProtocolExtensions depends on this method.
        /// </summary>
        public static BusProtocolDescription Get(BusProtocols protocol)
        {
            foreach (var busProtocolDescription in Descriptions)
            {
                if (busProtocolDescription.Protocol == protocol)
                {
                    return busProtocolDescription;
                }
            }

            // Reached for any protocol value with no table entry; the exception carries no
            // parameter name or message.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Returns the first entry with an equal Guid; otherwise it registers a new Unknown entry
        /// carrying the requested Guid. Because that entry stays in the list, asking again for the
        /// same Guid (other than Guid.Empty) returns the same instance instead of adding another.
        /// For example, with only the built-in entries present, a first call with an unlisted Guid
        /// grows the list from 14 to 15 entries, and a repeat call leaves it at 15.
        /// </summary>
        public static BusProtocolDescription Get(Guid value)
        {
            foreach (var busProtocolDescription in Descriptions)
            {
                // Entries whose Guid is Guid.Empty are passed over. A request for Guid.Empty
                // therefore never finds a match, and each such call appends another Unknown entry.
                if (!busProtocolDescription.Guid.Equals(Guid.Empty))
                {
                    if (busProtocolDescription.Guid.Equals(value))
                    {
                        return busProtocolDescription;
                    }
                }
            }

            // The new entry sets only Guid, Protocol and an empty layer array; its schema names
            // and prefix stay null.
            var unknown = new BusProtocolDescription { Guid = value, Protocol = BusProtocols.Unknown, PhysicalLayers = new PhysicalLayers[0] };
            // Appending makes the entry visible to every later lookup, including
            // Get(BusProtocols.Unknown). GetByFieldbusframe skips it because its communication
            // schema is null.
            Descriptions.Add(unknown);
            return unknown;
        }

        /// <summary>
        /// Picks the protocol from the root element's xmlns attribute, which must read "x-schema:"
        /// followed by a communication schema file name, compared without regard to case. For
        /// example, a root with xmlns="x-schema:FDTHARTCommunicationSchema.xml" resolves to the
        /// Hart entry, and "x-schema:FDTProfibusDPV1CommunicationSchema.xml" to ProfibusDpV1. If
        /// the root has no xmlns attribute or no entry matches, a new Unknown entry is created.
        /// </summary>
        public static BusProtocolDescription GetByFieldbusframe(string fieldbusframe)
        {
            // XDocument.Parse throws on null or malformed XML, so such input ends in an exception
            // instead of reaching the Unknown fallback.
            var xDocument = XDocument.Parse(fieldbusframe);

            if (xDocument.Root != null)
            {
                // Only the default namespace declared on the root element is read; namespaces
                // declared with a prefix or on child elements are not considered.
                var xmlns = xDocument.Root.Attribute("xmlns");

                if (xmlns != null)
                {
                    var xmlnsValue = xmlns.Value;

                    foreach (var busProtocolDescription in Descriptions)
                    {
                        // Skipping null and empty schema names stops entries without a
                        // communication schema, including every Unknown entry, from matching a
                        // bare "x-schema:" value.
                        if (!string.IsNullOrEmpty(busProtocolDescription.CommunicatonSchema))
                        {
                            // The expected value is rebuilt for each entry with the invariant
                            // culture and compared ignoring case, so differences in letter case in
                            // the frame's xmlns still match.
                            if (string.Format(CultureInfo.InvariantCulture, "x-schema:{0}", busProtocolDescription.CommunicatonSchema).Equals(xmlnsValue, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return busProtocolDescription;
                            }
                        }
                    }
                }
            }

            // Unlike Get(Guid), each unmatched frame gets a fresh random Guid, so every failed
            // call appends a distinct entry and the list keeps growing. The returned Guid can
            // later be passed to Get(Guid) to get this same instance back.
            var unknown = new BusProtocolDescription { Guid = Guid.NewGuid(), Protocol = BusProtocols.Unknown, PhysicalLayers = new PhysicalLayers[0] };
            Descriptions.Add(unknown);
            return unknown;
        }

        /// <summary>
        /// Finds a physical layer description by Guid. It walks each protocol's PhysicalLayers in
        /// table order, resolves each value through PhysicalLayerDescription.Get, and returns the
        /// first description whose Guid matches. A layer not listed under any protocol in this
        /// table cannot be found here, even if PhysicalLayerDescription knows it.
        /// </summary>
        public static PhysicalLayerDescription PhysicalLayerFromGuid(Guid value)
        {
            foreach (var busProtocolDescription in Descriptions)
            {
                foreach (var physicalLayer in busProtocolDescription.PhysicalLayers)
                {
                    // The description is resolved afresh for every listed layer on every call;
                    // nothing is cached between calls.
                    var d = PhysicalLayerDescription.Get(physicalLayer);

                    if (d.Guid.Equals(value))
                    {
                        return d;
                    }
                }
            }

            // Thrown when no listed layer has the requested Guid; the exception carries no
            // parameter name or message.
            throw new ArgumentOutOfRangeException();
        }
    }
}
