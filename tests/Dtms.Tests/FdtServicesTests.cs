/*
 * Tests the structure provider of the FDT services inside a component framework whose config
 * registers three components: RightsComponent from this file, which grants every right, the FDT
 * mediator and the structure provider. The provider is fetched by component name, given a tree
 * view control and then driven as the hardware tree would drive it. Drops go through Move and
 * CanMove, and context menus through OnShowContextMenu with the Menu and Item classes defined
 * here. Drop wraps a catalog entry in a data object, and Menu collects the items the provider adds
 * so a test can press them by name.
 */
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
using Syritia.UIFramework;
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
            // The component type name uses + for the nested RightsComponent class in the
            // Dtms.Tests assembly, and all three components load at Init since none is on demand.
            File.WriteAllText(config, "<configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Name=\"Rights\" Type=\"Dtms.Tests.FdtServicesTests+RightsComponent, Dtms.Tests\" LoadOnDemand=\"false\" />"
                + "<Component Name=\"FdtMediator\" Type=\"Syritia.Fdt.Mediator.FdtMediatorComponent, Syritia.Fdt.Mediator\" LoadOnDemand=\"false\" />"
                + "<Component Name=\"Syritia.Fdt.Services.StructureProvider\" Type=\"Syritia.Fdt.Services.StructureProvider, Syritia.Fdt.Services\" LoadOnDemand=\"false\" />"
                + "</Syritia.SyritiaComponentFramework.Components></configuration>");
            // The tree view is disposed together with the framework at the end of the block.
            using (var framework = new SyritiaComponentFramework(config, null))
            using (var view = new StructureTreeViewAdv())
            {
                framework.Init();
                var mediator = framework.GetService<IFdtMediator2>();
                var container = framework.GetService<ISyritiaFdtContainer>();
                mediator.SilentUpdateCatalog(true);
                mediator.NewProject();
                // The component is found by its registered name and asked for IStructureProvider
                // through its IServiceProvider.
                var provider = (IStructureProvider)((IServiceProvider)framework.GetComponent("Syritia.Fdt.Services.StructureProvider")).GetService(typeof(IStructureProvider));
                // The control is set before any node is requested from the provider.
                provider.Control = view;
                // This is the node object for the project, the drop target for the master.
                object root = provider.GetNodeObject(container.Project);

                // Dropping the master's catalog entry as a child of the project node adds a master
                // to the project, which then shows as the root's only child node.
                Assert.True(provider.Move(Drop(Catalog(container, typeof(ProfibusCommunicationDtm))), root, InsertMode.Child));
                IDtmProxy master = Assert.IsAssignableFrom<IDtmProxy>(Assert.Single(container.Project.Children));
                object masterNode = Assert.Single(provider.GetChildren(root).Cast<object>());
                Assert.Same(master, provider.GetObject(masterNode));

                // The slave is dropped on the master's node, yet it lands on the master's channel:
                // the master node's single child is the channel node, which shows the slave.
                Assert.True(provider.Move(Drop(Catalog(container, typeof(StaticProfibusDeviceDtm))), masterNode, InsertMode.Child));
                IDtmProxy slave = Assert.Single(master.DtmChildren);
                Assert.IsAssignableFrom<IFdtChannelProxy>(slave.Parent);
                object channelNode = Assert.Single(provider.GetChildren(masterNode).Cast<object>());
                Assert.Same(slave, provider.GetObject(Assert.Single(provider.GetChildren(channelNode).Cast<object>())));

                object slaveNode = provider.GetNodeObject(slave);
                // A bus master is refused as a child of a slave; this is checked with CanMove, so
                // nothing is moved.
                Assert.False(provider.CanMove(Drop(Catalog(container, typeof(ProfibusCommunicationDtm))), slaveNode, InsertMode.Child));
                mediator.CloseProject();
            }

            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The context menu of the tree: a slave copied through its menu is pasted through the menu of the master's
        /// channel as a second slave on that channel; the project's menu offers no copy but the paste.
        /// </summary>
        [Fact]
        public void ADeviceCopiedThroughItsContextMenuIsPastedOntoTheChannel()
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
                // The project's node is created before any context menu is built; the returned
                // node is not needed here.
                provider.GetNodeObject(container.Project);
                var master = (IDtmProxy)Catalog(container, typeof(ProfibusCommunicationDtm)).Clone();
                Assert.True(container.AddChild(container.Project, master));
                var channel = Assert.IsAssignableFrom<IFdtChannelProxy>(Assert.Single(master.Children));
                var slave = (IDtmProxy)Catalog(container, typeof(StaticProfibusDeviceDtm)).Clone();
                Assert.True(container.AddChild(channel, slave));

                // Before any copy, the project's menu shows paste disabled.
                Menu projectMenu = Menu.Of(provider, container.Project);
                Assert.False(projectMenu.Item("PASTE").Enabled);
                Menu.Of(provider, slave).Item("COPY").Press();
                // Each Of call builds a new menu, so the enabled paste reflects the copy just
                // made.
                Assert.True(Menu.Of(provider, container.Project).Item("PASTE").Enabled);
                // Pasting through the channel's menu adds a copy after the first slave.
                Menu.Of(provider, channel).Item("PASTE").Press();

                Assert.Equal(2, channel.Children.Count);
                // The copy gets its own system tag but keeps the first slave's OriginalName.
                Assert.NotEqual(slave.SystemTag, channel.Children[1].SystemTag);
                Assert.Equal(slave.OriginalName, ((IDtmProxy)channel.Children[1]).OriginalName);
                mediator.CloseProject();
            }

            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Wraps the catalog entry itself, not a clone, in a data object. The format is the full
        /// name of IList&lt;IProjectNode&gt;, holding a one-element list.
        /// </summary>
        private static IDataObject Drop(IDtmProxy catalogEntry)
        {
            return new DataObject(typeof(IList<IProjectNode>).FullName, new List<IProjectNode> { catalogEntry });
        }

        private static IDtmProxy Catalog(ISyritiaFdtContainer container, Type dtmClass)
        {
            // First, unlike Single, takes the first matching catalog type even if several share
            // the ClassId.
            return container.DtmCatalog.DtmTypes.First(t => t.ClassId == dtmClass.GUID.ToString());
        }

        /// <summary>
        /// A context menu as the shell's menu takes the tree's items.
        /// </summary>
        private sealed class Menu : ISyritiaContextMenu2, ISelectedObject
        {
            /// <summary>
            /// The menu is both the menu and the selection source: the same instance is passed
            /// twice to OnShowContextMenu. Focus, selection and the selected list all give the one
            /// node the menu was built for.
            /// </summary>
            private readonly object selected;

            private Menu(object selected)
            {
                this.selected = selected;
            }

            /// <summary>
            /// Starts empty for every menu and holds the items the provider adds.
            /// </summary>
            public ISyritiaContextMenuItemCollection Items { get; } = new ItemList();

            public object FocusedObject => this.selected;

            public object SelectedObject => this.selected;

            public System.Collections.IList SelectedObjects => new[] { this.selected };

            public static Menu Of(IStructureProvider provider, object node)
            {
                var menu = new Menu(node);
                // A null answer from the provider fails the test at once.
                Assert.NotNull(provider.OnShowContextMenu(menu, menu));
                return menu;
            }

            public Item Item(string name) => this.Items.Cast<Item>().Single(i => i.DisplayName == "StructureProvider.UI." + name + "@FDTResources");

            public ISyritiaContextMenuItem CreateMenuItem() => new Item();

            public ISyritiaContextMenuItem CreateMenuItem(string commandName) => new Item { CommandName = commandName };

            /// <summary>
            /// Showing does nothing; the tests read and press items directly.
            /// </summary>
            public void Show(Control control, double x, double y)
            {
            }
        }

        private sealed class Item : ISyritiaContextMenuItem
        {
            public event EventHandler Click;

            public string CommandName { get; set; }

            public string DisplayName { get; set; }

            public string IconName { get; set; }

            public CommandStates Status { get; set; }

            public ISyritiaContextMenuItemCollection SubItems { get; } = new ItemList();

            public object Tag { get; set; }

            /// <summary>
            /// True only when the Enabled flag is set in Status, whatever other flags it holds.
            /// </summary>
            public bool Enabled => (this.Status & CommandStates.Enabled) == CommandStates.Enabled;

            /// <summary>
            /// Raises Click; without a handler nothing happens.
            /// </summary>
            public void Press() => this.Click?.Invoke(this, EventArgs.Empty);
        }

        private sealed class ItemList : List<ISyritiaContextMenuItem>, ISyritiaContextMenuItemCollection
        {
            /// <summary>
            /// The collection's Remove returns nothing while List&lt;T&gt;.Remove returns bool, so
            /// it is implemented explicitly and forwards to the list.
            /// </summary>
            void ISyritiaContextMenuItemCollection.Remove(ISyritiaContextMenuItem item) => this.Remove(item);
        }

        /// <summary>
        /// The user's rights (the shells get them from their user management): every right granted.
        /// </summary>
        public class RightsComponent : SyritiaComponent, IServiceProvider, IAuthorizationService
        {
            public event EventHandler<EventArgs> RightsChanged;

            /// <summary>
            /// new hides the base GetService. IAuthorizationService resolves to this component, and
            /// any other type goes to the base, while both HasRight overloads grant everything.
            /// </summary>
            public new object GetService(Type serviceType) => serviceType == typeof(IAuthorizationService) ? this : base.GetService(serviceType);

            public bool HasRight(string right) => true;

            public bool HasRight(string right, object context) => true;
        }
    }
}
