/*
 * Runs SyritiaComponentFramework and SyritiaConfigurationService against config files written into
 * a fresh temp folder. FrameworkTests starts a framework from a list of components (name, type and
 * an optional load-on-demand flag). It then checks Init, the lookup of components, services and
 * commands, error reporting, common resources and termination. ConfigurationServiceTests reads and
 * writes sections through an application config plus a separate user config. It checks how user
 * items override application items, how invalid items are dropped, and how saved sections reload.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.ComponentsImpl;
using Syritia.Internal;
using Xunit;

// The test classes share static stores (command provider, component framework): they run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Components.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test writes into its own folder and
        /// never reads another test's config files.
        /// </summary>
        private readonly string folder = ConfigFiles.Folder();

        private SyritiaComponentFramework Start(params string[][] components) => this.Start(string.Empty, components);

        /// <summary>
        /// Writes the application config with the given extra section XML and points the user
        /// config into the same folder. It calls Init before returning, so callers see the state
        /// after start-up.
        /// </summary>
        private SyritiaComponentFramework Start(string sections, params string[][] components)
        {
            string config = ConfigFiles.Write(this.folder, "App.exe.config", sections, components);
            var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config"));
            framework.Init();
            return framework;
        }

        [Fact]
        public void ComponentsAreCreatedInitializedFindEachOtherAndRunCommandsByName()
        {
            // Toggle asks for IGreeter in its Initialize. The assertions below expect that
            // reference to be the very Greeter instance the framework created.
            SyritiaComponentFramework framework = this.Start(
                new[] { "Greeter", ConfigFiles.Type<GreeterComponent>() },
                new[] { "Toggle", ConfigFiles.Type<ToggleComponent>() });

            var greeter = (GreeterComponent)framework.GetComponent("Greeter");
            var toggle = (ToggleComponent)framework.GetComponent("Toggle");
            Assert.True(greeter.Initialized);
            Assert.Same(greeter, toggle.Greeter);
            Assert.Same(framework, toggle.ComponentFramework);

            // The command is found by the name that Toggle's Commands property gives it. The state
            // is read before and after Execute to see the Checked flag appear.
            Command command = framework.GetCommand("Test.Toggle");
            Assert.Equal(CommandStates.Enabled, command.GetCommandState(null));
            command.Execute(null);
            Assert.Equal(CommandStates.Enabled | CommandStates.Checked, command.GetCommandState(null));
        }

        [Fact]
        public void AComponentOfUnknownTypeStopsTheStart()
        {
            // A type name that cannot be loaded makes the start throw. The message must name the
            // configured component ("Missing") rather than only its type.
            var ex = Assert.Throws<SyritiaComponentNotFoundException>(() => this.Start(
                new[] { "Greeter", ConfigFiles.Type<GreeterComponent>() },
                new[] { "Missing", "Components.Tests.NoSuchComponent, Components.Tests" }));
            Assert.Contains("Missing", ex.Message);
        }

        [Fact]
        public void MessagesOfAComponentArriveInTheMessageLogsWithTheirSeverity()
        {
            // Toggle's Initialize writes "Hello " plus "log" as a warning through the
            // IMessageLogs2 service that Logs offers, so exactly one entry is expected.
            SyritiaComponentFramework framework = this.Start(
                new[] { "Logs", ConfigFiles.Type<LogsComponent>() },
                new[] { "Greeter", ConfigFiles.Type<GreeterComponent>() },
                new[] { "Toggle", ConfigFiles.Type<ToggleComponent>() });

            var logs = (LogsComponent)framework.GetService<IMessageLogs2>();
            Assert.Equal(Tuple.Create("General", "Hello log", MessageSeverity.Warning), Assert.Single(logs.Entries));

            // The logs component hands other requests back to the framework, which must not ask it again.
            Assert.Null(framework.GetService<IProgress>());
        }

        [Fact]
        public void UnknownNamesGiveTheFrameworksErrorsAndMissingServicesNull()
        {
            // With only Greeter installed, unknown component and command names throw the
            // framework's own exception types. A service nobody offers gives null, not an error.
            SyritiaComponentFramework framework = this.Start(new[] { "Greeter", ConfigFiles.Type<GreeterComponent>() });

            Assert.Throws<SyritiaComponentNotInstalledException>(() => framework.GetComponent("Other"));
            Assert.Throws<SyritiaCommandNotInstalledException>(() => framework.GetCommand("Other"));
            Assert.Null(framework.GetService<IMessageLogs2>());
            Assert.False(framework.IsComponentAvailable("Other"));
        }

        [Fact]
        public void AnOnDemandComponentIsCreatedWhenItsServiceIsFirstAskedFor()
        {
            // The third value "true" becomes LoadOnDemand. Init creates nothing, and the component
            // is created and initialized on the first GetService for the interface it declares.
            SyritiaComponentFramework framework = this.Start(new[] { "Greeter", ConfigFiles.Type<GreeterComponent>(), "true" });

            Assert.Empty(framework.Components);
            var greeter = (GreeterComponent)framework.GetService<IGreeter>();
            Assert.True(greeter.Initialized);
            Assert.Same(greeter, framework.GetComponent("Greeter"));
        }

        [Fact]
        public void AFailingInitializeIsReportedAndTheOthersStillStart()
        {
            // Built by hand instead of through Start so that the UnexpectedException handler is
            // attached before Init runs.
            string config = ConfigFiles.Write(this.folder, "App.exe.config", string.Empty,
                new[] { "Failing", ConfigFiles.Type<FailingComponent>() },
                new[] { "Greeter", ConfigFiles.Type<GreeterComponent>() });
            var framework = new SyritiaComponentFramework(config, null);
            SyritiaComponentFramework.UnexpectedExceptionEventArgs reported = null;
            framework.UnexpectedException += (s, e) => reported = e;

            framework.Init();

            // The exception thrown by FailingComponent is reported through the event, and Greeter,
            // listed after it, still starts.
            Assert.IsType<InvalidOperationException>(reported.Exception);
            Assert.True(((GreeterComponent)framework.GetComponent("Greeter")).Initialized);
            // A second framework has no handler attached, and the same failure is then expected to
            // leave Init as GeneralSyritiaException.
            Assert.Throws<GeneralSyritiaException>(() => new SyritiaComponentFramework(config, null).Init());
        }

        [Fact]
        public void CommonResourcesAreFoundByIdAndBySystemName()
        {
            // Two common resources are configured. The first comes from this test assembly under
            // system name "Test". The second names an assembly that cannot be found, and start-up
            // is still expected to succeed.
            SyritiaComponentFramework framework = this.Start(
                "<Syritia.SyritiaComponentFramework.CommonResources type=\"Syritia.Components.CommonResourceConfiguration, Syritia.Components\">"
                + "<CommonResource AssemblyName=\"Components.Tests\" ResourceName=\"Components.Tests.TestStrings\" SystemName=\"Test\" />"
                + "<CommonResource AssemblyName=\"No.Such.Assembly\" ResourceName=\"X\" /></Syritia.SyritiaComponentFramework.CommonResources>",
                new[] { "Greeter", ConfigFiles.Type<GreeterComponent>() });
            ICommonResourceService2 resources = ((GreeterComponent)framework.GetComponent("Greeter")).CommonResourceService;

            // A plain id and the id with "@Test" both find the entry. An unknown system suffix
            // returns the id unchanged. A leading '#' returns the rest as literal text. The true
            // flag makes a missing id throw instead of returning it.
            Assert.Equal("Hi", resources.GetString("Greeting"));
            Assert.Equal("Hi", resources.GetString("Greeting@Test"));
            Assert.Equal("Greeting@Other", resources.GetString("Greeting@Other"));
            Assert.Equal("plain", resources.GetString("#plain"));
            Assert.Throws<GeneralSyritiaException>(() => resources.GetString("Missing", true));
        }

        [Fact]
        public void TerminationCanBeCancelledAndDisposesTheComponents()
        {
            SyritiaComponentFramework framework = this.Start(new[] { "Greeter", ConfigFiles.Type<GreeterComponent>() });
            var greeter = (GreeterComponent)framework.GetComponent("Greeter");
            bool disposed = false;
            greeter.Disposed += (s, e) => disposed = true;

            // The handler cancels termination, so CanTerminate reports false. Terminate is still
            // expected to dispose every component and empty Components.
            framework.Terminating += (s, e) => e.Cancel = true;
            Assert.False(framework.CanTerminate());
            framework.Terminate();

            Assert.True(disposed);
            Assert.Empty(framework.Components);
        }
    }

    public class ConfigurationServiceTests
    {
        /// <summary>
        /// Test.Settings is a list keyed by Setting.Key; its item "c" holds the value that
        /// Setting.Validate rejects. Test.Options is marked singleInstance and holds one Options
        /// with Level 3.
        /// </summary>
        private const string Sections =
            "<Test.Settings type=\"Components.Tests.Setting, Components.Tests\"><Setting Key=\"a\" Value=\"1\" /><Setting Key=\"b\" Value=\"2\" /><Setting Key=\"c\" Value=\"bad\" /></Test.Settings>"
            + "<Test.Options type=\"Components.Tests.Options, Components.Tests\" singleInstance=\"true\"><Options><Level>3</Level></Options></Test.Options>";

        private readonly string folder = ConfigFiles.Folder();

        /// <summary>
        /// Every read of this property rewrites the application config, always with the same
        /// content.
        /// </summary>
        private string AppConfig => ConfigFiles.Write(this.folder, "App.exe.config", Sections);

        /// <summary>
        /// The user config lives in a subfolder. Nothing in the saving test creates that folder, so
        /// SaveUserConfiguration has to cope with it missing.
        /// </summary>
        private string UserConfig => Path.Combine(this.folder, "user", "user.config");

        [Fact]
        public void UserItemsReplaceApplicationItemsOfTheSameKeyAndInvalidItemsAreLeftOut()
        {
            var service = new SyritiaConfigurationService(this.AppConfig, this.UserConfig);
            // The user items replace "b" and add "d". Reading merges them with the application
            // items by key and drops "c", whose Validate sets IsValid false, giving a=1, b=20,
            // d=4.
            service.WriteConfiguration("Test.Settings", new[] { new Setting { Key = "b", Value = "20" }, new Setting { Key = "d", Value = "4" } });

            var settings = (Setting[])service.ReadConfiguration("Test.Settings");

            Assert.Equal(new[] { "a=1", "b=20", "d=4" }, settings.Select(s => s.Key + "=" + s.Value));
            // A section name that is not declared reads as null rather than throwing.
            Assert.Null(service.ReadConfiguration("Test.Unknown"));
        }

        [Fact]
        public void WrittenSectionsAreSavedToTheUserConfigAndCanBeReset()
        {
            var service = new SyritiaConfigurationService(this.AppConfig, this.UserConfig);
            SectionChangedEventArgs changed = null;
            // The event belongs to the section object. It is expected to carry the new Options
            // straight after WriteConfiguration, before anything is saved.
            service.Sections["Test.Options"].ConfigurationChanged += (s, e) => changed = e;
            service.WriteConfiguration("Test.Options", new Options { Level = 7 });
            Assert.Equal(7, ((Options)changed.ConfigurationSection).Level);
            service.SaveUserConfiguration();

            // A second service over the same two files sees the saved Level 7. ResetUserSection
            // then drops the user override, so the application's Level 3 shows again.
            var reloaded = new SyritiaConfigurationService(this.AppConfig, this.UserConfig);
            Assert.Equal(7, ((Options)reloaded.ReadConfiguration("Test.Options")).Level);
            reloaded.ResetUserSection("Test.Options");
            Assert.Equal(3, ((Options)reloaded.ReadConfiguration("Test.Options")).Level);
        }

        [Fact]
        public void ABrokenUserConfigNamesItsFile()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this.UserConfig));
            // The broken element is never closed, so the user file is not well-formed XML.
            File.WriteAllText(this.UserConfig, "<configuration><broken></configuration>");

            var ex = Assert.Throws<ConfigurationErrorsException>(() => new SyritiaConfigurationService(this.AppConfig, this.UserConfig));

            // The error must point at the user file rather than the application config.
            Assert.Contains("user.config", ex.Filename);
        }

        [Fact]
        public void SectionsAreReadableThroughSystemConfiguration()
        {
            // Opens the application config with System.Configuration alone, without the
            // configuration service, so the section handler has to work on its own.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = this.AppConfig };
            System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);

            var section = (ConfigurationSectionHandler)configuration.GetSection("Test.Settings");

            Assert.False(section.IsSingleInstance);
            // Unlike ReadConfiguration, the raw Elements still hold the invalid item "c", in file
            // order.
            Assert.Equal(new[] { "a", "b", "c" }, section.Elements.Cast<SyritiaConfigElement>().Select(e => ((Setting)e.Data).Key));
        }
    }
}
