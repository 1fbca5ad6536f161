/*
 * Checks that a TCI call file drives project creation through the connector. The first test starts
 * this test assembly as a process of its own under mono, and its Main runs RunTciCall. RunTciCall
 * writes a call file into a fresh temp folder and starts a component framework with the FDT
 * mediator from a written config. It then parses the call, wires the connector's events to the
 * mediator, and asks the connector to check for, create and then find the project. The other two
 * tests round-trip XML wrappers: an entry point's info-text language through write and read, and a
 * version 1.0 General element's subsystem through Clone.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.Internal.Tci.FdtConnector.Manager;
using Syritia.Internal.Tci.FdtConnector.XmlWrapper;
using Syritia.Tci.FdtConnector;
using Syritia.Tci.FdtConnector.XmlWrapper;
using Xunit;

namespace Dtms.Tests
{
    public class TciConnectorTests
    {
        /// <summary>
        /// A TCI call of an engineering system for a PROFIBUS subsystem: the connector reads the call file, finds no
        /// project of the call, has the frame create and save it in the call's project folder, updates it from the
        /// call's devices (the selected device without a fitting DTM is left for the assistant) and finds it there when
        /// the call comes again.
        /// </summary>
        [Fact]
        public void ATciCallCreatesItsProjectWhichTheNextCallFinds()
        {
            // The connector registers the program it runs in as the TCI tool, so the call runs inside a program:
            // this assembly's Main, started in the test folder as a process of its own.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(typeof(TciConnectorTests).Assembly.Location));
            // The executable path is quoted so a folder with spaces stays one argument; Main runs
            // the call whatever arguments it gets.
            var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + exe + "\" TciCall")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            using (var program = System.Diagnostics.Process.Start(start))
            {
                // Standard error is read to its end before WaitForExit, so a full pipe cannot
                // block the child while the parent waits on it.
                string errors = program.StandardError.ReadToEnd();
                program.WaitForExit();
                // An unhandled exception in the child gives a nonzero exit code, which fails the
                // test with the child's error text as its message.
                Assert.True(program.ExitCode == 0, errors);
            }
        }

        /// <summary>
        /// The program of the test above: runs the TCI call; a failed check ends it with its exception.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                RunTciCall();
            }
            catch (Exception failure)
            {
                // The checks' exceptions end the program; their text goes to its error output.
                throw new InvalidOperationException(failure.ToString());
            }

            // Reaching this return means every check passed; exit code 0 is what the parent test
            // requires.
            return 0;
        }

        private static void RunTciCall()
        {
            // A GUID in "N" format (32 hex digits, no hyphens) keeps each run's folder apart from
            // others.
            string folder = Path.Combine(Path.GetTempPath(), "TciConnector" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Passed as the call's ProjectRelatedPath; the connector's project file is expected in
            // this folder.
            string projectFolder = Path.Combine(folder, "Projects");
            string callFile = Path.Combine(folder, "Call.tpf");
            // One PROFIBUS subsystem with a single selected device; PlcName "PLC_1" later gives
            // the project file its name.
            File.WriteAllText(callFile,
                "<TCI-ToolCall><DocumentInfo Version=\"1.1\" /><ConformanceClass Name=\"C3\" />"
                + "<General CurrentLanguage=\"en\" ProjectRelatedPath=\"" + projectFolder + "\" PlcName=\"PLC_1\" PlcID=\"1\" SchemaPath=\"" + folder + "\" DisplayNameES=\"ES\" />"
                + "<SubsystemList><SubsystemItem Name=\"DP master system\" ID=\"100\" BusCategory=\"PROFIBUS\"><DeviceList>"
                + "<DeviceItem Name=\"Slave 3\" IsSelected=\"true\"><ParameterList><ParameterItem Name=\"IdentNumber\" Value=\"0x809F\" /></ParameterList></DeviceItem>"
                + "</DeviceList></SubsystemItem></SubsystemList></TCI-ToolCall>");

            // Disposing the framework ends its components before the folder is deleted.
            using (var framework = StartFramework(folder))
            {
                var mediator = framework.GetService<IFdtMediator2>();
                var container = framework.GetService<ISyritiaFdtContainer>();
                mediator.SilentUpdateCatalog(true);

                IInvocationInterface call = XmlDocumentManager.RetrieveInvokationInformation(callFile, folder, false);
                // Each Single throws unless exactly one subsystem and one device were parsed.
                Assert.Equal("Slave 3", Assert.Single(Assert.Single(call.SubSystemList.SubSystemItems).DeviceList.DeviceItems).Name);

                var connector = new SyritiaTciFdtConnector();
                // The connector gets the container, the mediator's schema folder, a fresh GUID in
                // "B" format (braces) and the mediator's project extension, which later forms the
                // project file name.
                connector.Initialize(container, null, mediator.XmlSchemaDirectory, Guid.NewGuid().ToString("B"), mediator.ProjectFileExtension, false);
                var created = new ManualResetEventSlim();
                // The connector leaves creating the file to the frame: a new mediator project
                // saved at the event's path is what later makes File.Exists and the second check
                // succeed.
                connector.CreateNewProject += (sender, e) =>
                {
                    Assert.True(mediator.NewProject());
                    mediator.SaveProject(e.ProjectPath);
                };
                bool assistantAsked = false;
                // Reporting success lets creation go on while the device without a fitting DTM
                // stays unset.
                connector.StartingTciProjectCreationAssistant += (sender, e) =>
                {
                    assistantAsked = true;
                    e.WizardExecutionMode = WizardExecutionMode.OperationSuccessful;
                };
                // Creation finishes through this event, so the test waits on it rather than on
                // StartTciBasedProjectCreation's return.
                connector.ProjectCreated += (sender, e) => created.Set();

                string projectFile;
                // Even when nothing is found, the check returns the path it would use, e.g.
                // Projects/PLC_1.<extension>.
                Assert.False(connector.CheckForExistingTciFdtProject(call, out projectFile));
                Assert.Equal(Path.Combine(projectFolder, "PLC_1." + mediator.ProjectFileExtension), projectFile);
                connector.StartTciBasedProjectCreation(call, FdtProjectStatus.NewOrNoProject, projectFile);
                // The 30-second bound stops a creation that never signals from hanging the
                // program.
                Assert.True(created.Wait(TimeSpan.FromSeconds(30)));

                Assert.True(mediator.IsProjectOpen);
                Assert.True(File.Exists(projectFile));

                // No DTM here masters a standard PROFIBUS bus, so the selected device waits for its DTM to be chosen.
                Assert.True(assistantAsked);
                // The device handed to the assistant is the only item still needing setup, and its
                // status is Invalid.
                IAbstractItem device = Assert.Single(call.AllSetupRequiringItems);
                Assert.Equal("Slave 3", device.Name);
                Assert.Equal(ConfigurationStatus.Invalid, device.ConfigurationStatus);
                // Now that the saved file exists, the same call is found at the same path.
                Assert.True(connector.CheckForExistingTciFdtProject(call, out string again));
                Assert.Equal(projectFile, again);
                // Closing releases the project file so the folder can be deleted.
                mediator.CloseProject();
            }

            // Runs only when every check passed, since a failed check throws before this line; the
            // delete is recursive, taking the call file, config and project with it.
            Directory.Delete(folder, true);
        }

        private static SyritiaComponentFramework StartFramework(string folder)
        {
            // The config declares the components section and loads FdtMediator eagerly, since
            // LoadOnDemand is false.
            string config = Path.Combine(folder, "Program.exe.config");
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Name=\"FdtMediator\" Type=\"Syritia.Fdt.Mediator.FdtMediatorComponent, Syritia.Fdt.Mediator\" LoadOnDemand=\"false\" />"
                + "</Syritia.SyritiaComponentFramework.Components></configuration>");
            // Init must run before GetService is used; the caller owns and disposes the returned
            // framework.
            var framework = new SyritiaComponentFramework(config, null);
            framework.Init();
            return framework;
        }

        [Fact]
        public void AnEntryPointKeepsTheLanguageOfItsInfoTextThroughWriteAndRead()
        {
            var text = new StringBuilder();
            // Leaving out the XML declaration keeps the output equal to the string compared below.
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new EntryPoint(null, new InfoText(null, "de", "Start"), "EP1").WriteInstanceToXml(writer);
            }

            // The language is written as the xml:lang attribute of InfoText.
            Assert.Equal("<EntryPoint ID=\"EP1\"><InfoText xml:lang=\"de\" EntryPointName=\"Start\" /></EntryPoint>", text.ToString());
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
            {
                // MoveToContent puts the reader on the EntryPoint element before the constructor
                // reads from it.
                reader.MoveToContent();
                IInfoText infoText = Assert.Single(new EntryPoint(null, reader).InfoTextList);
                Assert.Equal("de", infoText.XmlLang);
                Assert.Equal("Start", infoText.EntryPointName);
            }
        }

        [Fact]
        public void AVersion10GeneralNamingItsSubsystemKeepsTheSubsystemWhenCloned()
        {
            // A version 1.0 General carries its subsystem as SubsystemName and SubsystemID
            // attributes, not as a SubsystemList.
            using (XmlReader reader = XmlReader.Create(new StringReader("<General CurrentLanguage=\"en\" ProjectRelatedPath=\"Projects\" SubsystemName=\"DP master system\" SubsystemID=\"100\" />")))
            {
                reader.MoveToContent();
                var clone = (GeneralTpf)new GeneralTpf(null, "1.0", reader).Clone();

                Assert.Equal("DP master system", clone.SubSystemItem.Name);
                Assert.Equal("100", clone.SubSystemItem.Id);
                // The attributes hold no devices, so the cloned subsystem has no device list.
                Assert.Null(clone.SubSystemItem.DeviceList);
            }
        }
    }
}
