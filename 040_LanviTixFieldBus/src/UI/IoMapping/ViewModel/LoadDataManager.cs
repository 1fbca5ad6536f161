/*
 * Produces the tree node wrappers that one panel shows, picking the node source by component
 * filter. WoV nodes come from the panel's ConnectionSite. Sim nodes come from the site's sim field
 * bus provider, and only when a component with the given key exists in the application world.
 * Results are built lazily as the caller enumerates them, each one wrapped by
 * TreeNodeWrapperCreator for the panel's position and connection site.
 */
namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using Caliburn.Micro;
    using LanviTix.FieldBus.Enum;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Sim.Implementation.Extension;
    using LanviTix.FieldBus.UI.IoMapping.Interface;
    using LanviTix.FieldBus.UI.IoMapping.ViewModel.Wrapper;
    using TelveVo.Create3D;

    internal class LoadDataManager
    {
        private readonly IApplication application;
        private readonly IEventAggregator eventAggregator;
        private readonly IIoTreePanelViewModel ioTreePanelViewModel;

        public LoadDataManager(IEventAggregator eventAggregator, IIoTreePanelViewModel ioTreePanelViewModel, IApplication application)
        {
            this.eventAggregator = eventAggregator;
            this.ioTreePanelViewModel = ioTreePanelViewModel;
            this.application = application;
        }

        public IEnumerable<ITreeNodeWrapper> LoadData(IFieldBusProviderFactory fieldBusProviderFactory, string key,
            ComponentFilter connectionType, IoFilter ioFilter)
        {
            // The factory is only checked here; without one nothing is yielded.
            if (fieldBusProviderFactory == null)
            {
                yield break;
            }

            // Filter values other than WoV and Sim yield nothing.
            if (connectionType == ComponentFilter.WoV)
            {
                var nodes = this.ioTreePanelViewModel.ConnectionSite.GetNodes(key, connectionType, ioFilter);
                // Keeps only nodes with at least one visible child; a node whose children are null
                // or all hidden is left out.
                foreach (var node in nodes.Where(x => x.Children?.Any(y => y.IsVisible) == true))
                {
                    yield return new TreeNodeWrapperCreator(this.eventAggregator, this.ioTreePanelViewModel.PanelPositionType,
                        node, this.ioTreePanelViewModel.ConnectionSite).CreateTreeNodeWrapper();
                }
            }
            else if (connectionType == ComponentFilter.Sim)
            {
                // The component is only looked up to confirm the key exists; the nodes come from
                // the provider, not from the component.
                var simComponent = this.application.World?.Components
                    ?.FirstOrDefault(x => x.CreateKey() == key);
                if (simComponent != null)
                {
                    // The I/O filter is applied by the node provider here, while the WoV branch
                    // passes it to GetNodes.
                    var nodeProvider = this.ioTreePanelViewModel.ConnectionSite.SimFieldBusProvider.GetNodeProvider(ioFilter);
                    var nodeProviderNodes = nodeProvider.GetNodes();
                    foreach (var node in nodeProviderNodes)
                    {
                        yield return new TreeNodeWrapperCreator(this.eventAggregator,
                                this.ioTreePanelViewModel.PanelPositionType, node,
                                this.ioTreePanelViewModel.ConnectionSite)
                            .CreateTreeNodeWrapper();
                    }
                }
            }
        }
    }
}
