/*
 * Loads a CFCore configuration document through XmlMadaFile and exposes five top-level sections of
 * its root as wrapper objects. Each section is looked up among the root's direct children only
 * when its property is first read, then cached, so later reads and edits share one wrapper and its
 * underlying element. Every wrapper constructor used here rejects null. Reading a section whose
 * element is missing therefore throws ArgumentNullException instead of returning null; nothing is
 * cached then, and each later read throws again.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System.Xml.Linq;
    using Landalia.MachineConfig.Io;
    using Landalia.MachineConfig.Tools;

    internal class CFCoreFile : XmlMadaFile
    {
        public CFCoreFile(IFileInfo fileInfo) : base(fileInfo)
        {
        }

        private CFCoreAxisConfigurationElement axisconfiguration;

        public CFCoreAxisConfigurationElement AxisConfiguration
        {
            get
            {
                if (axisconfiguration == null)
                {
                    // Element.Element looks only at direct children of the root, so an
                    // AxisConfiguration nested deeper is not found.
                    var e = Element.Element("AxisConfiguration");
                    axisconfiguration = new CFCoreAxisConfigurationElement(e);
                }
                return axisconfiguration;
            }
        }
        private CFCoreECATConfigFileElement eCatConfigFile;

        public CFCoreECATConfigFileElement EcatConfigFile
        {
            get
            {
                if (eCatConfigFile == null)
                {
                    var e = Element.Element("ECATConfigFile");
                    eCatConfigFile = new CFCoreECATConfigFileElement(e);
                }
                return eCatConfigFile;
            }
        }
        private CFCoreSupplyConfigurationElement supplyconfiguration;

        public CFCoreSupplyConfigurationElement SupplyConfiguration
        {
            get
            {
                if (supplyconfiguration == null)
                {
                    var e = Element.Element("SupplyConfiguration");
                    supplyconfiguration = new CFCoreSupplyConfigurationElement(e);
                }
                return supplyconfiguration;
            }
        }

        private CFCoreTraceElement trace;

        public CFCoreTraceElement Trace
        {
            get
            {
                if (trace == null)
                {
                    var e = Element.Element("Trace");
                    trace = new CFCoreTraceElement(e);
                }
                return trace;
            }
        }
        private CFCoreWaggonDriverConfigFileElement waggonDriverConfigFile;

        public CFCoreWaggonDriverConfigFileElement WaggonDriverConfigFile
        {
            get
            {
                if (waggonDriverConfigFile == null)
                {
                    var e = Element.Element("WaggonDriverConfigFile");
                    waggonDriverConfigFile = new CFCoreWaggonDriverConfigFileElement(e);
                }
                return waggonDriverConfigFile;
            }
        }

        /// <summary>
        /// Evaluated on every use, so it follows whatever root the base Document currently holds.
        /// </summary>
        private XElement Element => Document.Root;
    }
}
