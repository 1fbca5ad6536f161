/*
 * Wraps the root of a CFCore XML configuration file and exposes its five sections as typed child
 * wrappers. The two loading constructors take the root of the document the base class read. The
 * third builds a new root and gives each section an empty wrapper. When a file is loaded, each
 * section property looks up the child element with the same name on first access and caches the
 * wrapper it builds. CreateDocument makes a new XDocument around the root and appends the version
 * and the five sections in a fixed order.
 */
using System.IO;
using System.Xml.Linq;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.Generated.CFCore
{
    public class CFCoreFile : XmlMadaFile
    {
        /// <summary>
        /// Root element: taken from Document.Root when a file is loaded, or built by
        /// CreateRootElement for a new file; every section lookup reads from it.
        /// </summary>
        private readonly XElement element;

        /// <summary>
        /// The section fields stay null after loading until their property is first read, and the
        /// getters treat null as "not yet read".
        /// </summary>
        private CFCoreAxisConfigurationElement axisconfiguration;

        private CFCoreWaggonDriverConfigFileElement waggonDriverConfigFile;

        private CFCoreECATConfigFileElement eCATConfigFile;

        private CFCoreSupplyConfigurationElement supplyconfiguration;

        private CFCoreTraceElement trace;

        public CFCoreFile(string path, IMadaFileLoader loader) 
            : base(path, loader)
        {
            element = Document.Root;
        }

        public CFCoreFile(string path, Stream stream, IMadaFileLoader loader) 
            : base(path, stream, loader)
        {
            element = Document.Root;
        }

        public CFCoreFile(VersionElement version, string fileName) : base(version)
        {
            // Builds a new CFCore root that names the file and the CFCore.xsd schema; it has no
            // child elements yet.
            element = CreateRootElement("CFCore", fileName, "CFCore.xsd");

            // The sections are filled here because the new root has no children, so the getters
            // skip their lookup for a new file.
            waggonDriverConfigFile = new CFCoreWaggonDriverConfigFileElement();
            eCATConfigFile = new CFCoreECATConfigFileElement();
            axisconfiguration = new CFCoreAxisConfigurationElement();
            supplyconfiguration = new CFCoreSupplyConfigurationElement();
            trace = new CFCoreTraceElement();
        }

        public CFCoreAxisConfigurationElement AxisConfiguration
        {
            get
            {
                if (axisconfiguration == null)
                {
                    // nameof gives the literal "AxisConfiguration", so the XML child must carry
                    // exactly the property's name; later reads return the same cached wrapper.
                    var child = element.Element(nameof(AxisConfiguration));
                    axisconfiguration = new CFCoreAxisConfigurationElement(child);
                }

                return axisconfiguration;
            }
        }

        public CFCoreECATConfigFileElement ECATConfigFile
        {
            get
            {
                if (eCATConfigFile == null)
                {
                    var child = element.Element(nameof(ECATConfigFile));
                    eCATConfigFile = new CFCoreECATConfigFileElement(child);
                }

                return eCATConfigFile;
            }
        }

        public CFCoreSupplyConfigurationElement SupplyConfiguration
        {
            get
            {
                if (supplyconfiguration == null)
                {
                    var child = element.Element(nameof(SupplyConfiguration));
                    supplyconfiguration = new CFCoreSupplyConfigurationElement(child);
                }

                return supplyconfiguration;
            }
        }

        public CFCoreTraceElement Trace
        {
            get
            {
                if (trace == null)
                {
                    var child = element.Element(nameof(Trace));
                    trace = new CFCoreTraceElement(child);
                }

                return trace;
            }
        }

        public CFCoreWaggonDriverConfigFileElement WaggonDriverConfigFile
        {
            get
            {
                if (waggonDriverConfigFile == null)
                {
                    var child = element.Element(nameof(WaggonDriverConfigFile));
                    waggonDriverConfigFile =
                        new CFCoreWaggonDriverConfigFileElement(child);
                }

                return waggonDriverConfigFile;
            }
        }

        public override XDocument CreateDocument()
        {
            Document = new XDocument(element);

            // Children are written in this order: version, waggon driver, ECAT, trace, axis,
            // supply; reordering these arguments changes the order of elements in the output.
            element.Add(
                Version.ToXElement(),
                WaggonDriverConfigFile.ToXElement(),
                ECATConfigFile.ToXElement(),
                Trace.ToXElement(),
                AxisConfiguration.ToXElement(),
                SupplyConfiguration.ToXElement());

            return Document;
        }
    }
}
