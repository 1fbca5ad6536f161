/*
 * Builds the node tree shown for signal providers from the signal connection service and carries
 * out signal and controller actions on it. Each provider tree item becomes a SignalsBusNode
 * through depth-first recursion, and its signals are the item's IO signals filtered by direction
 * and wrapped as project signals. Convert yields one root node per provider, GetAllBusNodes
 * flattens full trees into leaf nodes, and the remaining methods delegate to device controller,
 * signal manipulation and command services. The connection service is looked up once in the
 * constructor; GetAllBusNodes returns an empty list when it is null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.SignalConnection;
using LanviTix.CellDiagram.UI.Common.Image;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.ViewModel;
using LanviTix.FieldBus.Wov.Implementation.Extension;
using LanviTix.FieldBus.Wov.Interfaces;
using LanviTix.ObjectStoreMagic.CellDiagramIntegration.Command;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation;
using TelveVo.UX.Shared;
using Image = System.Windows.Media.Imaging.BitmapImage;
using ISignalProvider = Syritia.SignalConnection.ISignalProvider;

namespace LanviTix.FieldBus.Wov.Implementation
{
    internal class TopologyMediator : ITopologyMediator
    {
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly ISignalConnectionService signalConnectionService;
        private IObjectStore objectStore;

        public TopologyMediator(ISyritiaComponentFramework componentFramework)
        {
            this.componentFramework = componentFramework;
            signalConnectionService =
                componentFramework.GetService(typeof(ISignalConnectionService)) as ISignalConnectionService;
        }

        /// <summary>
        /// Lazily yields one BusNode per provider, with each top-level tree item of that provider
        /// turned into a subtree.
        /// </summary>
        public IEnumerable<INode> Convert(ReadOnlyCollection<ISignalProvider> signalProviders, IoFilter ioFilter)
        {
            foreach (ISignalProvider signalProvider in signalProviders)
            {
                var children = new List<INode>();

                foreach (var childTreeItem in signalProvider.TreeItems)
                {
                    children.Add(GetBusNodesRecursive(signalProvider, childTreeItem, ioFilter));
                }

                // For the two Krc adapters the first tree item's node is skipped and its children
                // hang directly under the provider node; children.Any() guarantees that
                // FirstOrDefault is not null here. Other providers, and Krc adapters without tree
                // items, keep all subtrees.
                if (new[] { "KrcIoAdapter", "KrcVariablesAdapter" }.Contains(signalProvider.SystemName) && children.Any())
                {
                    yield return new BusNode(signalProvider.GetNodeType(), children.FirstOrDefault()?.Children, null, signalProvider);
                }
                else
                {
                    yield return new BusNode(signalProvider.GetNodeType(), children, null, signalProvider);
                }
            }
        }

        public IList<ISignalsBusNode> GetAllBusNodes()
        {
            var retVal = new List<ISignalsBusNode>();

            if (signalConnectionService != null)
            {
                var signalProviders = signalConnectionService.SignalProviders;

                foreach (var signalProvider in signalProviders)
                {
                    foreach (var signalProviderTreeItem in signalProvider.TreeItems)
                    {
                        // Leaves of each tree built with the full filter are collected; a tree
                        // item without sub items contributes nothing, because its root is never
                        // added.
                        GetAllBusNodes(
                                GetBusNodesRecursive(signalProvider, signalProviderTreeItem, IoFilter.FullFilter()))
                            .Where(x => x is ISignalsBusNode)
                            .ForEach(x => retVal.Add(x as ISignalsBusNode));
                    }
                }
            }
            
            return retVal;
        }

        public INode GetBusNodesRecursive(ISignalProvider signalProvider, ITreeItem signalProviderTreeItem,
            IoFilter ioFilter)
        {
            // Signals are read for this item only; sub items are handled by the recursive calls
            // below, so each level of the tree gets its own signal list.
            var ioSignals = signalProvider.GetIOSignals(signalProviderTreeItem);

            var children = new List<INode>();

            foreach (var signalProviderchildTreeItem in signalProviderTreeItem.SubItems)
            {
                children.Add(GetBusNodesRecursive(signalProvider, signalProviderchildTreeItem, ioFilter));
            }

            Image image = null;
            // An icon is set only for FDT tree items tagged with a DTM proxy; other nodes get a
            // null image.
            if (signalProviderTreeItem is IFdtTreeItem treeItem && treeItem.Tag is IDtmProxy dtmProxy)
            {
                image = dtmProxy.Icon.ToBitmap().ConvertFromBitmap();
            }

            // The as cast passes null to Convert when the item is not an FDT tree item, and the
            // signals stay a deferred sequence until they are enumerated.
            return new SignalsBusNode(GetNodeType(signalProvider), children, signalProviderTreeItem, image, Convert(signalProviderTreeItem as IFdtTreeItem, GetFilteredSignals(ioFilter, ioSignals)));
        }

        public IDomainObjectList<IDeviceController> GetDeviceControllers()
        {
            // Returns null when the framework, the services object or its cell is missing.
            return (componentFramework?.GetService(typeof(BelneVel.AtomsServicesInterfaces.IAtomsServices)) as BelneVel.AtomsServicesInterfaces.IAtomsServices)?.TheCell?.DeviceControllers;
        }

        public void SaveSignal(LanviTix.FieldBus.Interfaces.ISignalProvider provider, IProjectSignal signal, string signalName, IecType iecType)
        {
            // Does nothing unless the provider is a SignalsBusNode built over an FDT tree item.
            if (provider is SignalsBusNode signalsBusNode && signalsBusNode.Original is IFdtTreeItem fdtTreeItem)
            {
                var fdtSignal = signal.OriginalSignal.OriginalSignal as IFdtSignal;
                // The modify operation gets the item's full signal list and process channel
                // proxies along with the signal to change; Cast throws InvalidCastException if any
                // signal is not an IFdtSignal.
                new SignalManipulationModify(fdtTreeItem, fdtTreeItem.Signals.Cast<IFdtSignal>().ToList(), fdtTreeItem.ProcessChannelProxies).ModifySignal(fdtSignal, signalName,
                    iecType);
            }
        }

        public void SetSelectedControllerAndActivate(IDeviceController controller)
        {
            new SetSelectedControllerAndActivateCommand().SetSelectedControllerAndActivate(controller);
        }

        private IObjectStore ObjectStore => objectStore ?? (objectStore = componentFramework.GetService(typeof(IObjectStore)) as IObjectStore);

        /// <summary>
        /// Filters the IONodes by the given IoFilter criteria
        /// </summary>
        private static IEnumerable<IIOSignal> GetFilteredSignals(IoFilter ioFilter, IEnumerable<IIOSignal> ioSignals)
        {
            // Both flags keep every signal; Input alone keeps signals whose IOType is Output,
            // Output alone keeps those of IOType Input, and neither flag gives an empty sequence.
            if (ioFilter.Input && ioFilter.Output)
            {
                return ioSignals;
            }

            if (ioFilter.Input && !ioFilter.Output)
            {
                return ioSignals.Where(x => x.IOType == IOType.Output);
            }

            return !ioFilter.Input && ioFilter.Output
                ? ioSignals.Where(x => x.IOType == IOType.Input)
                : Array.Empty<IIOSignal>();
        }

        /// <summary>
        /// Collects leaves depth-first; the node passed in is never itself included. Distinct
        /// removes duplicates using the nodes' default equality.
        /// </summary>
        private static IEnumerable<INode> GetAllBusNodes(INode treeItem)
        {
            var retVal = new List<INode>();
            
            foreach (var child in treeItem.Children)
            {
                if (!child.Children.Any())
                {
                    retVal.Add(child);
                }
                else
                {
                    retVal.AddRange(GetAllBusNodes(child));
                }
            }

            return retVal.Distinct();
        }

        private static NodeType GetNodeType(ISignalProvider signalProvider)
        {
            return signalProvider.GetNodeType();
        }

        private IEnumerable<ISignal> Convert(IFdtTreeItem treeItem, IEnumerable<IIOSignal> ioSignals)
        {
            var connectableSignals = signalConnectionService.GetConnectableSignalsFromOriginalSignals(ioSignals);

            foreach (var connectableSignal in connectableSignals)
            {
                // Signals of the KrcIoAdapter provider are wrapped as ProjectKrcSignal and all
                // others as ProjectFdtSignal; the service call runs when the sequence is
                // enumerated, and again for each new enumeration.
                if (connectableSignal.SignalProviderSystemName == "KrcIoAdapter")
                {
                    yield return new ProjectKrcSignal(treeItem, connectableSignal, signalConnectionService);
                }
                else
                {
                    yield return new ProjectFdtSignal(treeItem, connectableSignal, signalConnectionService);
                }
            }
        }
    }
}
