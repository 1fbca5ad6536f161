/*
 * Builds a real object store holding a cell and a robot whose axis A1 is driven by Drive1, then
 * parses an axis XML whose ToolMotor carries ContinuousCurrent 12.5 and ContinuousCurrentTime 30.
 * The parsed sections go to DriveAtomizer.ImportMada in a KRC back-to-model context, and the drive
 * parameters are read back through the same ParametersFactory. The mocked file loader answers
 * every motor or controller file request with a minimal parsed file, so the ToolMotor's references
 * to Default.xml and Ctrl.xml resolve without files on disk.
 */
using System;
using System.IO;
using System.Text;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using Moq;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace MadaConfig.Tests
{
    public class DriveAtomizerTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix gives each test instance its own folder, so repeated runs never share a
        /// solution file.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DriveAtomizer" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // The delete is recursive because Solution.New writes the solution file into this
            // folder.
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// A robot's drive taken back from the controller's axis file whose tool motor holds a continuous current and
        /// its time: the drive keeps both values, each in its own property.
        /// </summary>
        [Fact]
        public void ToolMotorContinuousCurrentAndItsTimeAreBothImported()
        {
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            var store = new Store();
            // The solution must exist before the cell is added, since every later domain object
            // hangs below that cell.
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var robot = store.CreateDomainObject<IKinematicMachine>("Robot");
            cell.PhysicalObjects.Add(robot);
            var drive = store.CreateDomainObject<IDrive>("Drive1");
            // Drive1 is tied to the robot only through A1's MasterDrive; the atomizer gets it
            // directly through its Drive property.
            robot.KinematicNodes.AddNew("A1").MasterDrive = drive;

            // The KrcBackToModel context marks the import as values flowing from controller files
            // into the model.
            var environment = new ParsingEnvironmentContext("KRC4", new Version(8, 6), EnvironmentInfo.KrcBackToModel, "Robot");
            var loader = new Mock<IMadaFileLoader>();
            loader.Setup(l => l.Context).Returns(environment);
            // It.IsAny makes any requested path return this file, and the file is built with the
            // mock's own loader object.
            loader.Setup(l => l.AddFile<MotorFile>(It.IsAny<string>())).Returns(
                new MotorFile("Default.xml", Stream("<Motor><MotorData ID=\"M1\" /></Motor>"), loader.Object));
            loader.Setup(l => l.AddFile<NGCtrlFile>(It.IsAny<string>())).Returns(
                new NGCtrlFile("Ctrl.xml", Stream("<CtrlParam><Version Label=\"V1\" /></CtrlParam>"), loader.Object));
            // Parsing the axis XML fills AxisData, Delay, Inversion, Mastering and ToolMotors,
            // which are then passed section by section in the context below.
            var axisFile = new AxisFile("A1.xml", Stream(
                "<Axis><AxisData Type=\"Rotator\" Simulation=\"Off\" /><Delay /><Inversion /><Mastering />"
                + "<ToolMotor MotorFile=\"Default.xml\" ParameterFile=\"Ctrl.xml\" ContinuousCurrent=\"12.5\" ContinuousCurrentTime=\"30\">"
                + "<Monitoring /><Limit /></ToolMotor></Axis>"), loader.Object);
            // 076's AccessRightsManager asks its default tool provider for the current tool of TheApplication, which Mono
            // cannot load; the drive's values may be restored from the controller.
            var accessRights = new Mock<IAccessRightsManager>();
            accessRights.Setup(m => m.IsRestorable(It.IsAny<Syritia.ObjectStore.DomainObjects.IDomainObject>())).Returns(true);
            // The same access rights mock goes to the factory and to the atomizer, so both treat
            // every drive value as restorable.
            var parametersFactory = new ParametersFactory(PropertiesAccessorFactory.GetInstance(store), accessRights.Object);
            var atomizer = new DriveAtomizer(environment, Mock.Of<IMadaAtomizerFactory>(), loader.Object, parametersFactory, null, null)
            {
                AccessRightsManager = accessRights.Object,
                Drive = drive
            };

            // DriveIndex and AxisIndex 0 with AxisCount and AxisNumber 1 describe the single axis;
            // ToolMotors[0] is the only ToolMotor in the XML.
            atomizer.ImportMada(new ContextInfo
            {
                { "MachineVendor", "Other" },
                { "DriveId", 1 },
                { "AxisData", axisFile.AxisData },
                { "DriveDelay", axisFile.Delay },
                { "DriveInversion", axisFile.Inversion },
                { "DriveMastering", axisFile.Mastering },
                { "ToolMotor", axisFile.ToolMotors[0] },
                { "DriveIndex", 0 },
                { "AxisIndex", 0 },
                { "AxisCount", 1 },
                { "AxisNumber", 1 }
            });

            // Reading through the same factory and environment uses the same property mapping that
            // the import wrote through.
            var parameters = parametersFactory.GetParameters<IDriveParametersKrc>(drive, environment);
            // 12.5 comes from ContinuousCurrent and 30 from ContinuousCurrentTime; a shared
            // property would have left only one of them.
            Assert.Equal(12.5, parameters.ContinuousCurrent.Value);
            Assert.Equal(30, parameters.ContinuousCurrentTime.Value);
        }

        private static Stream Stream(string xml) => new MemoryStream(Encoding.UTF8.GetBytes(xml));
    }
}
