namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    using System.Collections.ObjectModel;
    using BelneVel.Atoms.Device;
    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;
    using IOType = Syritia.SignalConnection.IOType;

    /// <summary>
    /// The KRC I/O tree of the adapter: one node per I/O resource list of the controller (digital, analog and binary
    /// inputs and outputs) with one signal per list element, and the nodes of the controller's own signal groups.
    /// </summary>
    internal static class KrcIoResourceExtensions
    {
        private static readonly (PredefinedResourceList List, IOType Direction, SignalType SignalType, string Icon)[] IoLists =
        {
            (PredefinedResourceList.DigitalInputs, IOType.Input, SignalType.Digital, "DigitalInput"),
            (PredefinedResourceList.DigitalOutputs, IOType.Output, SignalType.Digital, "DigitalOutput"),
            (PredefinedResourceList.AnalogInputs, IOType.Input, SignalType.Analog, "AnalogInput"),
            (PredefinedResourceList.AnalogOutputs, IOType.Output, SignalType.Analog, "AnalogOutput"),
            (PredefinedResourceList.BinaryInputs, IOType.Input, SignalType.Raw, "BinaryInput"),
            (PredefinedResourceList.BinaryOutputs, IOType.Output, SignalType.Raw, "BinaryOutput"),
        };

        /// <summary>
        /// Adds a node per I/O resource list the controller has; nothing without a controller.
        /// </summary>
        public static void LoadResources(this ObservableCollection<ATreeItem<KrcIoSignal>> nodes, KrcIoAdapterComponent owner)
        {
            var controller = owner.DeviceController;
            if (controller == null)
            {
                return;
            }

            foreach (var ioList in IoLists)
            {
                var name = ioList.List.ToString();
                if (!controller.Resources.Contains(name))
                {
                    continue;
                }

                var list = controller.Resources[name];
                var treeItem = new KrcIoTreeItem(string.IsNullOrEmpty(list.DisplayName) ? name : list.DisplayName, ioList.Icon, ioList.Direction, ioList.SignalType);
                foreach (var element in list.Items)
                {
                    treeItem.Items.Add(CreateSignal(owner, list, element, ioList.Direction, ioList.SignalType));
                }

                nodes.Add(treeItem);
            }
        }

        /// <summary>
        /// Writes the index and data type (and the analog calibration factor) of each resource signal back to its
        /// resource element.
        /// </summary>
        public static void SaveResources(this ObservableCollection<ATreeItem<KrcIoSignal>> nodes, KrcIoAdapterComponent owner)
        {
            foreach (var node in nodes)
            {
                foreach (var signal in node.Items)
                {
                    signal.Save(owner);
                }

                node.Nodes.SaveResources(owner);
            }
        }

        /// <summary>
        /// Adds a node with the signals of the controller's signal group of that name; nothing when the controller has
        /// no such group.
        /// </summary>
        public static void LoadSignalsFromSignalGroup(this ObservableCollection<ATreeItem<KrcIoSignal>> nodes, string signalGroupName, KrcIoAdapterComponent owner)
        {
            var controller = owner.DeviceController;
            if (controller == null || !controller.SignalGroups.Contains(signalGroupName))
            {
                return;
            }

            var group = controller.SignalGroups[signalGroupName];
            if (group == null)
            {
                return;
            }

            var treeItem = new KrcIoTreeItem(signalGroupName, "Folder", IOType.InputOutput, SignalType.Digital);
            foreach (var declaration in group.Signals)
            {
                treeItem.Items.Add(new IndependentKrcIoSignal(owner, declaration));
            }

            nodes.Add(treeItem);
        }

        private static KrcIoSignal CreateSignal(KrcIoAdapterComponent owner, IResourceListDescription list, IResourceListElement element, IOType direction, SignalType signalType)
        {
            switch (signalType)
            {
                case SignalType.Analog:
                    return new AnalogKrcIoSignal(owner.AtomsServices, list, element, direction);
                case SignalType.Raw:
                    return new BinaryKrcIoSignal(owner.AtomsServices, list, element, direction);
                default:
                    return new DigitalKrcIoSignal(owner.AtomsServices, list, element, direction);
            }
        }
    }
}
