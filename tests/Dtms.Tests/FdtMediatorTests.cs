/*
 * Hosts the FDT mediator in a component framework configured by a file written into a temporary
 * folder, then drives a project through it. The steps are: new project, a master and a slave from
 * the catalog, a changed slave parameter, then save, close and reopen. The container from the same
 * framework does the tree work and the mediator handles the project file. A second test checks
 * that a file without a project leaves no project open.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Dtms.ProfibusCP5614;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Xunit;

namespace Dtms.Tests
{
    public class FdtMediatorTests
    {
        private static readonly XNamespace Fdt = "x-schema:FDTDataTypesSchema.xml";

        /// <summary>
        /// The mediator as the programs list it: its container takes a PROFIBUS master from the catalog into the project
        /// and a slave onto the master's channel; the slave's changed parameter is saved with the project file and is
        /// the slave's again when the file is opened.
        /// </summary>
        [Fact]
        public void ADeviceAddedUnderTheBusMasterKeepsItsChangedParameterThroughSaveAndOpen()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FdtMediator" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (var framework = StartFramework(folder))
            {
                var mediator = framework.GetService<IFdtMediator2>();
                var container = framework.GetService<ISyritiaFdtContainer>();
                // Refreshes the catalog silently before the project is created and its entries are
                // looked up.
                mediator.SilentUpdateCatalog(true);
                mediator.NewProject();

                // The catalog entry itself is not added; its clone is.
                var master = (IDtmProxy)CatalogEntry(container, typeof(ProfibusCommunicationDtm)).Clone();
                Assert.True(container.AddChild(container.Project, master));
                // After initialisation the master is expected to have exactly one child, its
                // channel, which then takes the slave.
                Assert.True(container.EnsureIsInitialized(master));
                var channel = Assert.IsAssignableFrom<IFdtChannelProxy>(Assert.Single(master.Children));
                var slave = (IDtmProxy)CatalogEntry(container, typeof(StaticProfibusDeviceDtm)).Clone();
                slave.Name = "Slave7";
                Assert.True(container.AddChild(channel, slave));
                // The slave sits under the channel, yet it counts as the master's DTM child.
                Assert.Same(slave, Assert.Single(master.DtmChildren));

                // The slave's parameters arrive as an XML document; SlaveNumber is changed in it
                // and the whole document is written back.
                XDocument parameters = XDocument.Parse(slave.GetParametersAsString());
                SlaveNumber(parameters).SetValue("7");
                Assert.True(slave.SetParameters(parameters.ToString()));
                string file = Path.Combine(folder, "Project" + mediator.ProjectFileExtension);
                mediator.SaveProject(file);
                mediator.CloseProject();
                Assert.False(mediator.IsProjectOpen);

                Assert.True(mediator.OpenProject(file));
                // The system tag is kept through save and open, so the reopened proxy is found
                // under the old slave's tag.
                IDtmProxy reopened = container.GetDtmProxyBySystemTag(slave.SystemTag);
                Assert.Equal("Slave7", reopened.Name);
                // The slave's parent is the channel, and the channel's parent is the master, the
                // project's only child.
                Assert.Same(container.Project.Children.Single(), reopened.Parent.Parent);
                Assert.Equal("7", SlaveNumber(XDocument.Parse(reopened.GetParametersAsString())).Value);
                // The change reached the DTM object too, not only the parameter document.
                Assert.Equal(7u, Assert.IsType<StaticProfibusDeviceDtm>(reopened.EncapsulatedObject).SlaveNumber);
                mediator.CloseProject();
            }

            // The folder is deleted only after the using block has disposed the framework.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A file that holds no FDT project is not opened.
        /// </summary>
        [Fact]
        public void AFileThatHoldsNoProjectIsNotOpened()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FdtMediator" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Broken.fdt");
            File.WriteAllText(file, "no project");
            using (var framework = StartFramework(folder))
            {
                var mediator = framework.GetService<IFdtMediator2>();

                Assert.False(mediator.OpenProject(file));
                Assert.False(mediator.IsProjectOpen);
                // A failed open leaves no project path behind.
                Assert.Null(mediator.ProjectFilePath);
            }

            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes a config file that registers only the FdtMediator component, with LoadOnDemand
        /// false, then builds and initialises the framework on it. Init runs before the caller asks
        /// for any service.
        /// </summary>
        private static SyritiaComponentFramework StartFramework(string folder)
        {
            string config = Path.Combine(folder, "Program.exe.config");
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Name=\"FdtMediator\" Type=\"Syritia.Fdt.Mediator.FdtMediatorComponent, Syritia.Fdt.Mediator\" LoadOnDemand=\"false\" />"
                + "</Syritia.SyritiaComponentFramework.Components></configuration>");
            var framework = new SyritiaComponentFramework(config, null);
            framework.Init();
            return framework;
        }

        private static IDtmProxy CatalogEntry(ISyritiaFdtContainer container, Type dtmClass)
        {
            // Single requires exactly one catalog type whose ClassId equals the DTM class's GUID
            // string, and throws otherwise.
            return container.DtmCatalog.DtmTypes.Single(t => t.ClassId == dtmClass.GUID.ToString());
        }

        private static XAttribute SlaveNumber(XDocument parameters)
        {
            // Finds the SlaveNumber variable and returns the number attribute of its only
            // NumberData element, so the value can be read or set as text.
            return parameters.Descendants(Fdt + "DtmVariable").Single(v => (string)v.Attribute("name") == "SlaveNumber")
                .Descendants(Fdt + "NumberData").Single().Attribute("number");
        }
    }
}
