using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.AFApplicationCore.UnitTesting.Mocks;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.FeatureAccess;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.BrisaLio.OptionPackages.FeaturesAccess;
using BelneVel.Dtms.Profinet;
using BelneVel.Dtms.Profinet.LimitedAccessFeatures;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using Moq;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace Dtms.Tests
{
    /// <summary>
    /// The limited-access PROFINET features of 185 as the shell's shipped configuration (095) assigns them to the
    /// PROFINET option package, read as 008's component reads them (076's reader).
    /// </summary>
    public class ProfinetFeatureTests
    {
        /// <summary>
        /// The features are read from the shipped sections and resolved (by the reader) with the framework's
        /// service provider, which serves the FDT container; the controller feature is not in use for an empty PROFINET controller and comes into
        /// use (raising its change) once a device is on the controller's network. 008's limited-access features
        /// controller (as its component builds it on an opened solution) then adds the PROFINET option package of the
        /// assignment to the active controller, which has no PROFINET option installed; 076's add-option command is the
        /// test's (its option handling context reads 014's TheApplication, which Mono cannot load).
        /// </summary>
        [Fact]
        public void TheProfinetControllerFeatureComesIntoUseWithADeviceOnItsNetworkAndItsOptionIsAdded()
        {
            string gsdmlFolder = Path.Combine(FdtPaths.DeviceDescriptionPath, "GSDML");
            string gsdml = Path.Combine(gsdmlFolder, ProfinetDtmTests.GsdmlName);
            string folder = Path.Combine(Path.GetTempPath(), "ProfinetFeature" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(gsdmlFolder);
            File.WriteAllText(gsdml, ProfinetDtmTests.Gsdml());
            try
            {
                using (var framework = StartFramework(folder))
                {
                    var mediator = framework.GetService<IFdtMediator2>();
                    var container = framework.GetService<ISyritiaFdtContainer>();
                    mediator.SilentUpdateCatalog(true);
                    mediator.NewProject();

                    var assignment = Assert.Single(new FeaturesAssignmentConfigurationReader(framework).ReadConfiguration());
                    Assert.Equal("LANDALIA.PROFINET", assignment.OptionData.Name);
                    Assert.StartsWith(ProfinetInformationService.ProfinetOptionPackageNameFilter, assignment.OptionData.Name);
                    Assert.Equal(new Version(1, 0), assignment.OptionData.Version.ToSystemVersion());
                    var features = assignment.AssignedFeatures.ToList();
                    var feature = Assert.IsType<ProfinetControllerFeature>(features[0]);
                    Assert.IsType<ProfinetDeviceFeature>(features[1]);
                    Assert.Null(feature.IsInUse);

                    // The shell's services for 008's controller: the UI framework's context holds the active controller of
                    // the open project; no catalog of the solution holds an option.
                    System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
                    var store = new Store();
                    store.Solution.New(Path.Combine(folder, "Cell.wvs"));
                    var krc = store.CreateDomainObject<IDeviceController>("KRC1");
                    krc.FirmwareVersion = "8.6.0";
                    var ui = new UiFrameworkMock();
                    ui.GetContext("BelneVel.ActiveDeviceController").Value = krc;
                    var addOption = new Mock<IAddOptionCommand>();
                    var commands = new Mock<ICommandProvider>();
                    commands.Setup(c => c.GetCommand<IAddOptionCommand>()).Returns(addOption.Object);
                    commands.Setup(c => c.GetCommand<IDeleteOptionCommand>()).Returns(new Mock<IDeleteOptionCommand>().Object);
                    var options = new LimitedAccessFeaturesController(new Services(ui, commands.Object, store), new[] { assignment });

                    int changes = 0;
                    feature.IsInUseChanged += (s, e) => changes++;
                    var controller = (IDtmProxy)ProfinetDtmTests.CatalogEntry(container, typeof(ProfinetCommunicationDtm)).Clone();
                    Assert.True(container.AddChild(container.Project, controller));
                    Assert.True(container.EnsureIsInitialized(controller));
                    Assert.False(feature.IsInUse);
                    Assert.False(features[1].IsInUse);

                    int before = changes;
                    var network = Assert.IsAssignableFrom<IFdtChannelProxy>(Assert.Single(controller.Children));
                    var device = (IDtmProxy)ProfinetDtmTests.CatalogEntry(container, typeof(GenericProfinetDeviceDtm)).Clone();
                    Assert.True(container.AddChild(network, device));
                    Assert.True(container.EnsureIsInitialized(device));
                    Assert.True(changes > before);
                    Assert.True(feature.IsInUse);
                    addOption.Verify(c => c.Execute(krc, "LANDALIA.PROFINET", new Version(1, 0), "LANDALIA.PROFINET"), Times.Once());

                    mediator.CloseProject();
                    Assert.Null(feature.IsInUse);
                    options.Dispose();
                }
            }
            finally
            {
                File.Delete(gsdml);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The services the shell's component hands 008's controller.</summary>
        private sealed class Services : IServiceProvider
        {
            private readonly object[] services;

            public Services(params object[] services) => this.services = services;

            public object GetService(Type serviceType) => this.services.FirstOrDefault(serviceType.IsInstanceOfType);
        }

        /// <summary>
        /// The FDT mediator and PROFIsafe components, with the two feature sections of the shell's shipped configuration.
        /// </summary>
        private static SyritiaComponentFramework StartFramework(string folder)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "095_WorkVisual", "WorkVisual.exe.config")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }

            string shipped = File.ReadAllText(Path.Combine(dir, "095_WorkVisual", "WorkVisual.exe.config"));
            string[] sections = { "BelneVel.LimitedAccessFeaturesConfiguration", "BelneVel.OptionPackageFeaturesAssignment" };
            string declarations = string.Concat(sections.Select(s => Regex.Match(shipped, "<section name=\"" + Regex.Escape(s) + "\"[^>]*/>").Value));
            string bodies = string.Concat(sections.Select(s => Regex.Match(shipped, "<" + Regex.Escape(s) + " [\\s\\S]*?</" + Regex.Escape(s) + ">").Value));
            Assert.Equal(2, Regex.Matches(declarations, "<section").Count);

            string config = Path.Combine(folder, "Program.exe.config");
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" />"
                + declarations + "</configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Name=\"FdtMediator\" Type=\"Syritia.Fdt.Mediator.FdtMediatorComponent, Syritia.Fdt.Mediator\" LoadOnDemand=\"false\" />"
                + "<Component Name=\"ProfiSafe\" Type=\"BelneVel.Dtms.Profinet.ProfiSafeComponent, BelneVel.Dtms.Profinet\" LoadOnDemand=\"false\" />"
                + "</Syritia.SyritiaComponentFramework.Components>" + bodies + "</configuration>");
            var framework = new SyritiaComponentFramework(config, null);
            framework.Init();
            return framework;
        }
    }
}
