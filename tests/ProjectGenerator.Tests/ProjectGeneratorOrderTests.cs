using System;
using System.IO;
using System.Linq;
using BelneVel.ProjectGenerator;
using BelneVel.ProjectGenerator.Action;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.TransformationService;
using Syritia.Components;
using Syritia.ObjectStore;
using Xunit;

namespace ProjectGenerator.Tests
{
    /// <summary>
    /// The generator's components from the console program's shipped configuration read an order (barcode, config
    /// ini, order file, cabinet parts list, mappings) into the actions that build the project.
    /// </summary>
    public class ProjectGeneratorOrderTests : IDisposable
    {
        private const string Barcode = "201234567800000000000004200";
        private const string Mappings = "<MappingDocument xmlns=\"BelneVel.ProjectGenerator\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\"><Mappings>{0}</Mappings></MappingDocument>";

        private readonly string folder = Path.Combine(Path.GetTempPath(), "ProjectGeneratorOrderTests." + Guid.NewGuid().ToString("N"));

        public ProjectGeneratorOrderTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The ini names the folders; the barcode's serial number finds the order file, its article number the
        /// cabinet's parts list, whose product names the mapping folder. The ordered controller comes with the
        /// firmware of its system software, and from firmware 8.3 on the ordered robot is a catalog machine.
        /// </summary>
        [Fact]
        public void OrderBecomesTheControllerAndRobotActions()
        {
            string ini = this.Write("config.ini",
                "WoVOutPfad = " + this.In("out") + ";\nloggpfad = " + this.In("log") + ";\nbsicsvpfad = " + this.In("bsi") + ";\n" +
                "atdcsvpfad = " + this.In("atd") + ";\nmappingpfad = " + this.In("mapping") + ";\nCatalogPath = " + this.In("catalogs") + ";\n");
            this.Write("atd/000000000000000042.csv",
                "ZZBEST_SERNR_SCH\t000042\tCabinet\t\nMATNR_SCHRANK\t12345678\tKRC5 controller\t\nMATNR_ROB\t0087654321\tKR TEST\t\n" +
                "ZMADA_ZZTRAFO\tKR_TEST\tTrafo\t\nZMADA_ZZMADA\tKR_TEST_MADA\tMada\t\nZZROBSER\t000777\tRobot\t\n");
            this.Write("bsi/0012345678_CO_C5_CO_BSI.csv",
                "Konfigurierbares Material;CO_C5_CO;\nEnd_of_header\nCO_C5_0001;Schrank;001;12345 Cabinet KRC5\nCO_C5_0002;Software;001;23456 KSS\nCO_C5_0003;Sicherheit;001;34567 X11\n");
            this.Write("mapping/KRC5/KRobMapping.kmf", string.Format(Mappings, string.Empty));
            this.Write("mapping/KRC5/generalMapping.kmf", string.Format(Mappings, string.Empty));
            this.Write("mapping/KRC5/0001_1.kmf", string.Format(Mappings, Element("0001.1", "Cabinet", "KRC5", "CabinetType", "KRC5")));
            this.Write("mapping/KRC5/0003_1.kmf", string.Format(Mappings, "<Mapping i:type=\"SafetyMapping\"><Id>0003.1</Id><MappingType>Safety</MappingType>"
                + "<CustomerInterface><Id>X11</Id><Option>X11CustomerInterface</Option></CustomerInterface><Priority>1</Priority></Mapping>"));
            this.Write("mapping/KRC5/0002_1.kmf", string.Format(Mappings, Element("0002.1", "SystemSoftwareRelease", "KSS", "FirmwareVersion", "8.6.0", "FirmwareType", "KSS")));

            string config = ShippedConfiguration.Write(this.In("ProjectGeneratorConsole.exe.config"));
            using (var framework = new SyritiaComponentFramework(config, this.In("user.config")) { UserInteractive = false })
            {
                framework.Init();
                var parserProvider = framework.GetService<IParserProvider>();
                var environment = (GeneratorEnvironment)framework.GetService<IGeneratorEnvironment>();
                environment.SetParameter(
                    parserProvider.GetParser("Configuration").Parse<SettingsContract>(ini),
                    new ProjectGeneratorArguments { Barcode = Barcode, ConfigPath = ini, GenerateProjectCommand = true, MissingMappingAsError = true });

                var reader = framework.GetService<IInputReaderProvider>().GetReader("SAP");
                var actions = framework.GetService<IActionListGenerator>().GetActionList(reader);

                var controller = actions.OfType<AddDeviceControllerAction>().Single();
                Assert.Equal(new[] { "LandaliaControllers", "KRC5", "8.6.0", "000042" }, new[] { controller.Catalog, controller.Name, controller.FirmwareVersion, controller.SerialNumber });
                var robot = actions.OfType<AddKinematicMachineAction>().Single();
                Assert.Equal(new[] { "Robots", "KR_TEST", "Controller", "000777" }, new[] { robot.Catalog, robot.Name, robot.ParentElement, robot.Mapping.Parameters["SerialNumber"] });
                Assert.Equal(this.In("out/" + Barcode + ".wvs"), environment.ProjectPath);
            }
        }

        /// <summary>
        /// The shipped configuration lists the components that serve what the generate run asks for: the object
        /// store (the project and the deployed project's conversion), the machine catalog (the ordered robot) and the
        /// code generation. (The Mada services factory is built on the atoms services, left out here: ShippedConfiguration.)
        /// </summary>
        [Fact]
        public void ShippedComponentsServeTheGenerateRun()
        {
            using (var framework = new SyritiaComponentFramework(ShippedConfiguration.Write(this.In("generator.config")), this.In("user.config")) { UserInteractive = false })
            {
                framework.Init();
                Assert.All(
                    new[] { typeof(IObjectStore), typeof(IObjectStoreManager), typeof(IMachineCatalogService), typeof(ITransformationService) },
                    service => Assert.IsAssignableFrom(service, framework.GetService(service)));
            }
        }

        private static string Element(string id, string type, string element, params string[] parameters)
        {
            string values = string.Concat(Enumerable.Range(0, parameters.Length / 2)
                .Select(i => "<Parameter><Name>" + parameters[2 * i] + "</Name><Value>" + parameters[2 * i + 1] + "</Value></Parameter>"));
            return "<Mapping i:type=\"ElementMapping\"><Id>" + id + "</Id><MappingType>" + type + "</MappingType><Parameters>" + values
                + "</Parameters><CatalogElement>" + element + "</CatalogElement><CatalogName>LandaliaControllers</CatalogName></Mapping>";
        }

        private string In(string name)
        {
            return System.IO.Path.Combine(this.folder, name);
        }

        private string Write(string name, string text)
        {
            string file = this.In(name);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }
    }
}
