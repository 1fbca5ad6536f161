/*
 * Builds projects with controllers that carry minimal controller data files, and checks two
 * file-model paths: the team code generation, which rewrites those files for cooperating
 * controllers, and the choice of network model by firmware version. AddController and AddFile
 * create the controllers, their robots and their three data files. The team generation then runs
 * on the first controller through a transformer built by hand, and the rewritten files are read
 * back as text through the atoms services' file model provider. The three constants are skeleton
 * data files made of type and array declarations, four entries wide, with no values except two
 * cooperation switches.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CodeGeneration;
using BelneVel.Krl.CodeGeneration;
using BelneVel.RoboTeam.CodeGeneration;
using BelneVel.RoboTeam.DataAccess;
using BelneVel.RoboTeam.Interfaces;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Xunit;

namespace Shell.Tests
{
    public class RoboTeamTests : IDisposable
    {
        /// <summary>
        /// The machine list MACHINE_DEF is where the partner robot is expected afterwards, as NAME
        /// and COOP_KRC_INDEX fields.
        /// </summary>
        private const string ConfigDat = "DEFDAT $CONFIG\r\n" +
            "ENUM MECH_TYPE NONE,ROBOT,EASYS\r\n" +
            "ENUM FRAME_TYPE NONE,BASE,TCP\r\n" +
            "STRUC MACHINE_DEF_T CHAR NAME[24],INT COOP_KRC_INDEX,CHAR PARENT[24],FRAME ROOT,MECH_TYPE MECH_TYPE,CHAR GEOMETRY[180]\r\n" +
            "STRUC MACHINE_FRAME_T INT MACH_DEF_INDEX,CHAR PARENT[24],CHAR GEOMETRY[180]\r\n" +
            "DECL MACHINE_DEF_T MACHINE_DEF[4]\r\n" +
            "DECL MACHINE_FRAME_T MACHINE_FRAME_DAT[4]\r\n" +
            "DECL MACHINE_FRAME_T MACHINE_TOOL_DAT[4]\r\n" +
            "DECL FRAME BASE_DATA[4]\r\nDECL CHAR BASE_NAME[4,24]\r\nDECL FRAME_TYPE BASE_TYPE[4]\r\n" +
            "DECL FRAME TOOL_DATA[4]\r\nDECL CHAR TOOL_NAME[4,24]\r\nDECL FRAME_TYPE TOOL_TYPE[4]\r\n" +
            "ENDDAT\r\n";

        /// <summary>
        /// $COOP_KRC is the list both controller names are expected in, in the order the
        /// controllers joined.
        /// </summary>
        private const string CustomDat = "DEFDAT $CUSTOM PUBLIC\r\n" +
            "STRUC COOP_KRC CHAR IP_ADDR[15],NAME[40]\r\n" +
            "STRUC WS_CONFIG CHAR WS_NAME[24]\r\n" +
            "DECL COOP_KRC $COOP_KRC[4]\r\n" +
            "DECL WS_CONFIG $WS_CONFIG[4]\r\n" +
            "ENDDAT\r\n";

        /// <summary>
        /// Both switches start FALSE, so an asserted TRUE for $PROGCOOP can only come from the
        /// generation.
        /// </summary>
        private const string OptionDat = "DEFDAT $OPTION PUBLIC\r\nBOOL $MOTIONCOOP=FALSE\r\nBOOL $PROGCOOP=FALSE\r\nENDDAT\r\n";

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "RoboTeam" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Two controllers with one robot each in one RoboTeam: the RoboTeam code generation of the first (the
        /// transformer the RoboTeam component hands the build, with the IP handler it builds at the start of a
        /// build) writes both controllers into its $custom.dat $COOP_KRC list and the partner's robot into its
        /// $config.dat machine list, switches program cooperation on in $option.dat and hands its XML files to the
        /// build. The component itself is listed in the shell's configuration; it is not started here, its start
        /// sets a WPF animation default (no WPF under Mono, DESIGN.md).
        /// </summary>
        [Fact]
        public void TwoRobotsOnTwoControllersGetTheirRoboTeamFiles()
        {
            // Its result is not used. The configuration that is actually started leaves this
            // component out.
            ShellConfig.With(this.folder, "RoboTeam");
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                // Kept in a variable because the transformer and the file model lookup below must
                // use this same instance.
                var atoms = new AtomsServicesComponent();
                framework.Add(atoms, "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                // Both controllers join the same network and the same team inside it.
                var network = cell.RobotNetworks.AddNew();
                var team = network.RoboTeams.AddNew();
                var first = this.AddController(store, cell, network, team, "KRC1", "Robot1");
                var second = this.AddController(store, cell, network, team, "KRC2", "Robot2");

                // The handler's constructor is non-public and one of its arguments is a type
                // reached only by its name, so both are created by reflection. Single fails if the
                // handler gets a second non-public constructor.
                var ipHandler = (RoboTeamIpHandler)typeof(RoboTeamIpHandler).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).Single().Invoke(new object[]
                {
                    new ControllerParametersFactory(PropertiesAccessorFactory.GetInstance(store)),
                    Activator.CreateInstance(typeof(RoboTeamIpHandler).Assembly.GetType("BelneVel.RoboTeam.XmlFileHelper.KNetIpHandler"), true),
                    new RoboTeamServices(cell),
                    new RoboTeamBuildMessageHandler(),
                    new ControllerNetworkConfigurationService(new FileModelFactory())
                });
                var model = new PlatformModel();
                // Only the first controller is processed, and PlatformModel collects what is
                // handed to the build. The checks below read only that controller's files.
                new RoboTeamTransformer(ipHandler, atoms).Process(first, model);

                var files = (IFileModelWrapperProvider)atoms.GetService(typeof(IFileModelWrapperProvider));
                // WriteConfig turns each file model back into text, so the checks below are plain
                // string searches.
                string custom = ((KrlModuleModelWrapper)files.GetFileModel<KrlModuleModelWrapper>(first, @"KRC:\STEU\Mada\$custom.dat", true)).WriteConfig();
                string machines = ((KrlModuleModelWrapper)files.GetFileModel<KrlModuleModelWrapper>(first, @"KRC:\R1\System\$config.dat", true)).WriteConfig();
                string option = ((KrlModuleModelWrapper)files.GetFileModel<KrlModuleModelWrapper>(first, @"KRC:\Steu\Mada\$option.dat", true)).WriteConfig();
                Assert.Contains("\"KRC1\"", custom);
                Assert.Contains("\"KRC2\"", custom);
                // Comparing the first positions proves that KRC1 comes before KRC2 in the list.
                Assert.True(custom.IndexOf("\"KRC1\"", StringComparison.Ordinal) < custom.IndexOf("\"KRC2\"", StringComparison.Ordinal));
                // The partner's robot is written upper-cased, with cooperation index 2, matching
                // KRC2's place after KRC1 in $COOP_KRC.
                Assert.Contains("NAME[] \"ROBOT2\",COOP_KRC_INDEX 2", machines);
                // Spaces are removed so the check holds whatever spacing the writer puts around
                // the equals sign.
                Assert.Contains("$PROGCOOP=TRUE", option.Replace(" ", string.Empty));
                // A non-empty result list shows that the generated files were handed to the build.
                Assert.NotEmpty(model.BuildResults);
            }
        }

        /// <summary>
        /// A controller whose firmware version has only major and minor parts ("8.3") gets the KNet model of 8.3
        /// firmware, as "8.3.0" does; "8.2.5" keeps the one of 8.2.
        /// </summary>
        [Fact]
        public void TwoPartFirmwareVersionGetsTheKNetModelOfItsRelease()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Add(new AtomsServicesComponent(), "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var controller = store.CreateDomainObject<IDeviceController>("KRC1");
                var factory = new FileModelFactory();

                // The same controller and factory are reused, and only the firmware string changes
                // between lookups, so each lookup reads the version current at that moment.
                controller.FirmwareVersion = "8.3";
                Assert.IsType<KNetModel83>(factory.GetFileModel<IKnetModel>(controller));
                controller.FirmwareVersion = "8.3.0";
                Assert.IsType<KNetModel83>(factory.GetFileModel<IKnetModel>(controller));
                controller.FirmwareVersion = "8.2.5";
                Assert.IsType<KNetModel82>(factory.GetFileModel<IKnetModel>(controller));
            }
        }

        /// <summary>
        /// Registers the controller in the cell, the network and the team, gives it type KRC4 with
        /// firmware 8.2.0, attaches one robot as its active device and imports the three data
        /// files.
        /// </summary>
        private IDeviceController AddController(IObjectStore store, ICell cell, IRobotsNetwork network, IRoboTeam team, string name, string robotName)
        {
            var controller = store.CreateDomainObject<IDeviceController>(name);
            // Display names are set because the written names are asserted as these display names,
            // such as "KRC1" and "ROBOT2".
            controller.DisplayName = name;
            controller.ControllerType = "KRC4";
            controller.FirmwareVersion = "8.2.0";
            cell.DeviceControllers.Add(controller);
            network.Controllers.Add(controller);
            team.Controllers.Add(controller);
            var robot = store.CreateDomainObject<IKinematicMachine>(robotName);
            robot.DisplayName = robotName;
            cell.PhysicalObjects.Add(robot);
            controller.ActiveDevices.Add(robot);
            this.AddFile(store, controller, @"KRC:\R1\System\$config.dat", ConfigDat);
            this.AddFile(store, controller, @"KRC:\STEU\Mada\$custom.dat", CustomDat);
            this.AddFile(store, controller, @"KRC:\Steu\Mada\$option.dat", OptionDat);
            return controller;
        }

        private void AddFile(IObjectStore store, IDeviceController controller, string path, string content)
        {
            // Each source gets a GUID name so that same-named files of the two controllers never
            // collide in the folder. The project path drops the drive colon:
            // KRC:\STEU\Mada\$custom.dat becomes KRC\STEU\Mada\$custom.dat.
            string source = Path.Combine(this.folder, Guid.NewGuid().ToString("N") + ".dat");
            File.WriteAllText(source, content);
            CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>().Execute(controller, new ExternalFileManifest("File", "Copy", path, null, null, null), source, path.Replace("KRC:", "KRC"));
        }
    }
}
