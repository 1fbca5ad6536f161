using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelneVel.Dtms.ProfibusCP5614;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.ObjectStoreViews;
using Xunit;

namespace Dtms.Tests
{
    public class FdtServicesTests
    {
        /// <summary>
        /// The FDT services' structure provider (the component the hardware tree asks for by name) shows the DTM tree of
        /// the project: a bus master of the catalog dropped on the project, a slave of the catalog dropped on the master
        /// lands on the master's channel; a master is refused on the slave.
        /// </summary>
        [Fact]
        public void TheDtmTreeShowsCatalogDtmsDroppedOnTheProjectAndOnTheBusMaster()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FdtServices" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string config = Path.Combine(folder, "Program.exe.config");
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Name=\"Rights\" Type=\"Dtms.Tests.FdtServicesTests+RightsComponent, Dtms.Tests\" LoadOnDemand=\"false\" />"
                + "<Component Name=\"FdtMediator\" Type=\"Syritia.Fdt.Mediator.FdtMediatorComponent, Syritia.Fdt.Mediator\" LoadOnDemand=\"false\" />"
                + "<Component Name=\"Syritia.Fdt.Services.StructureProvider\" Type=\"Syritia.Fdt.Services.StructureProvider, Syritia.Fdt.Services\" LoadOnDemand=\"false\" />"
                + "</Syritia.SyritiaComponentFramework.Components></configuration>");
            using (var framework = new SyritiaComponentFramework(config, null))
            using (var view = new StructureTreeViewAdv())
            {
                framework.Init();
                var mediator = framework.GetService<IFdtMediator2>();
                var container = framework.GetService<ISyritiaFdtContainer>();
                mediator.SilentUpdateCatalog(true);
                mediator.NewProject();
                var provider = (IStructureProvider)((IServiceProvider)framework.GetComponent("Syritia.Fdt.Services.StructureProvider")).GetService(typeof(IStructureProvider));
                provider.Control = view;
                object root = provider.GetNodeObject(container.Project);

                Assert.True(provider.Move(Drop(Catalog(container, typeof(ProfibusCommunicationDtm))), root, InsertMode.Child));
                IDtmProxy master = Assert.IsAssignableFrom<IDtmProxy>(Assert.Single(container.Project.Children));
                object masterNode = Assert.Single(provider.GetChildren(root).Cast<object>());
                Assert.Same(master, provider.GetObject(masterNode));

                Assert.True(provider.Move(Drop(Catalog(container, typeof(StaticProfibusDeviceDtm))), masterNode, InsertMode.Child));
                IDtmProxy slave = Assert.Single(master.DtmChildren);
                Assert.IsAssignableFrom<IFdtChannelProxy>(slave.Parent);
                object channelNode = Assert.Single(provider.GetChildren(masterNode).Cast<object>());
                Assert.Same(slave, provider.GetObject(Assert.Single(provider.GetChildren(channelNode).Cast<object>())));

                object slaveNode = provider.GetNodeObject(slave);
                Assert.False(provider.CanMove(Drop(Catalog(container, typeof(ProfibusCommunicationDtm))), slaveNode, InsertMode.Child));
                mediator.CloseProject();
            }

            Directory.Delete(folder, true);
        }

        private static IDataObject Drop(IDtmProxy catalogEntry)
        {
            return new DataObject(typeof(IList<IProjectNode>).FullName, new List<IProjectNode> { catalogEntry });
        }

        private static IDtmProxy Catalog(ISyritiaFdtContainer container, Type dtmClass)
        {
            return container.DtmCatalog.DtmTypes.First(t => t.ClassId == dtmClass.GUID.ToString());
        }

        /// <summary>
        /// The user's rights (the shells get them from their user management): every right granted.
        /// </summary>
        public class RightsComponent : SyritiaComponent, IServiceProvider, IAuthorizationService
        {
            public event EventHandler<EventArgs> RightsChanged;

            public new object GetService(Type serviceType) => serviceType == typeof(IAuthorizationService) ? this : base.GetService(serviceType);

            public bool HasRight(string right) => true;

            public bool HasRight(string right, object context) => true;
        }
    }
}
