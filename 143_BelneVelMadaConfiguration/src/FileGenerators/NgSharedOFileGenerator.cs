/*
 * Builds the NGSharedO configuration file from an XML template embedded as a resource. It adds
 * persister entries that depend on the controller version and registers the result in the file
 * model. GenerateMadaFile loads and parses the template and checks that Root, PersistService and
 * Persisters exist. AddPersisters then appends the entries, and the document is wrapped in a file
 * with a manifest pointing at the path from IFilePathProvider. The RDC persister's device type and
 * occurrence come from the position sensor on the master drive of the first robot's first
 * kinematic node.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.Configuration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    public class NgSharedOFileGenerator : MadaFileGenerator
    {
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Stays null until FilePathProvider is first read.
        /// </summary>
        private IFilePathProvider filePathProvider;

        public NgSharedOFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, IServiceProvider serviceProvider) : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Resolved from the service provider on first use and cached. A null result is not cached,
        /// so the lookup repeats on the next read.
        /// </summary>
        private IFilePathProvider FilePathProvider => filePathProvider
            ?? (filePathProvider = serviceProvider.GetService<IFilePathProvider>());

        /// <summary>
        /// Throws XmlException naming the first missing element among Root, PersistService and
        /// Persisters. When it throws, nothing is added to the model.
        /// </summary>
        public void GenerateMadaFile()
        {
            var template = GetFromResources("BelneVel.MadaConfiguration.FileGenerators.NGSharedOTemplate.xml");
            var absolutePath = FilePathProvider.GetPath(ConfigFiles.NGSharedO);

            var xDoc = XDocument.Parse(template);

            if (xDoc.Root == null)
            {
                throw new XmlException("The NGSharedO.xml template has no Root element");
            }

            var persistServiceElement = xDoc.Root.Element("PersistService");
            if (persistServiceElement == null)
            {
                throw new XmlException("The NGSharedO.xml template has no PersistService element");
            }

            var persistersElement =
                persistServiceElement.Element("Persisters");
            if (persistersElement == null)
            {
                throw new XmlException("The NGSharedO.xml template has no Persisters element");
            }

            // Uses EnvironmentContext.KrcVersion rather than VersionToGenerateFor to choose the
            // persister set.
            AddPersisters(persistersElement, EnvironmentContext.KrcVersion);

            var sharedO = new NGSharedOFile(xDoc)
            {
                Manifest = new ExternalFileManifest
                {
                    ElementType = "Config",
                    ActionParameter = absolutePath,
                    AdditionType = ExternalFileAdditionType.OverwriteIfNewerVersion
                }
            };

            MadaFileModel.AddFile(sharedO);
        }

        private void AddPersisters(XElement persisters, Version krcVersion)
        {
            // For 8.7 and later, the CIB persister is a file persister on the SD path. Earlier
            // versions use two FoE CIB entries, with device types CIB and CIBsr. The RDC and PC
            // entries are the same in both branches.
            if(krcVersion >= new Version(8,7))
            {
                persisters.Add(new XElement("FoEPersister",
                    new XAttribute("Name", "RDC"),
                    new XAttribute("ID", "0"),
                    new XAttribute("DeviceType", GetRobotRdcType()),
                    new XAttribute("BusId", "ECAT-CTRLBUS"),
                    new XAttribute("Occurrence", GetRobotRdcOccurence())));

                persisters.Add(new XElement("FilePersister",
                    new XAttribute("Name", "CIB"),
                    new XAttribute("ID", "100"),
                    new XAttribute("DefaultPath", "/sd0:1/PersistCIB")));

                persisters.Add(new XElement("FilePersister",
                    new XAttribute("Name", "PC"),
                    new XAttribute("ID", "100"),
                    new XAttribute("DefaultPath", "/Roboter/Config/User/Common/PersistPC")));               
            }
            else
            {
                persisters.Add(new XElement("FoEPersister",
                    new XAttribute("Name", "RDC"),
                    new XAttribute("ID", "0"),
                    new XAttribute("DeviceType", GetRobotRdcType()),
                    new XAttribute("BusId", "ECAT-CTRLBUS"),
                    new XAttribute("Occurrence", GetRobotRdcOccurence())));

                persisters.Add(new XElement("FoEPersister",
                    new XAttribute("Name", "CIB"),
                    new XAttribute("ID", "0"),
                    new XAttribute("DeviceType", "CIB"),
                    new XAttribute("BusId", "ECAT-CTRLBUS"),
                    new XAttribute("Occurrence", "0")));

                persisters.Add(new XElement("FoEPersister",
                    new XAttribute("Name", "CIB"),
                    new XAttribute("ID", "0"),
                    new XAttribute("DeviceType", "CIBsr"),
                    new XAttribute("BusId", "ECAT-CTRLBUS"),
                    new XAttribute("Occurrence", "0")));

                persisters.Add(new XElement("FilePersister",
                    new XAttribute("Name", "PC"),
                    new XAttribute("ID", "100"),
                    new XAttribute("DefaultPath", "/Roboter/Config/User/Common/PersistPC")));
            }
        }


        /// <summary>
        /// Looks in the assembly of the runtime type, so a subclass in another assembly must embed
        /// the template there. A missing resource gives an ArgumentException.
        /// </summary>
        private string GetFromResources(string resourceName)
        {
            using (var stream = GetType().Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new ArgumentException($"The expected resource {resourceName} could not be found.");
                }

                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Passes a null device controller to the robot lookup. Returns null when there is no robot
        /// or the first node has no master drive. First() requires the robot to have at least one
        /// kinematic node.
        /// </summary>
        private IControllerComponent GetRobotRdcComponent()
        {
            var robot = MadaServices.GetRobotsFromDeviceController(null).FirstOrDefault();
            if (robot == null)
            {
                return null;
            }

            var masterDrive = robot.KinematicNodes.First().MasterDrive;

            if (masterDrive == null)
            {
                return null;
            }

            return MadaServices.GetPositionSensor(masterDrive, false);
        }

        /// <summary>
        /// Falls back to 0 when there is no RDC component or no topology node matches its first
        /// field-bus description.
        /// </summary>
        private int GetRobotRdcOccurence()
        {
          var robotRdc = GetRobotRdcComponent();
          if (robotRdc == null)
          {
            return 0;
          }

          return MadaServices.GetControllerBusTopology(DeviceController).GetTopologyNode(robotRdc.FieldBusDescriptions.First())?.Occurrence ?? 0;
        }

        /// <summary>
        /// "micro-RDC" maps to "uRDC". Any other type, or no component at all, gives "RDC".
        /// </summary>
        private string GetRobotRdcType()
        {
            var robotRdc = GetRobotRdcComponent();
            if (robotRdc == null)
            {
                return "RDC";
            }
            return robotRdc.ComponentType == "micro-RDC" ? "uRDC" : "RDC";
        }
    }
}
