/*
 * Wraps one IIdentification, a signal or a node, for display in a connection column, exposing its
 * connected state, icons and input flag. Each getter reads the wrapped data anew, and IsConnected
 * calls the supplied delegate on every read, so the values follow later changes without any cached
 * state.
 */
namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Wrapper
{
    using Caliburn.Micro;
    using System;
    using System.Windows.Media.Imaging;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Icons;
    using LanviTix.FieldBus.UI.IoMapping.Interface;
    using LanviTix.FieldBus.UI.IoMapping.ViewModel.Extension;

    public class ConnectionFieldWrapper : PropertyChangedBase, IConnectionFieldWrapper
    {
        private readonly IIdentification data;
        private readonly Func<bool> isConnected;

        public ConnectionFieldWrapper(IEventAggregator eventAggregator, Func<bool> isConnected, bool isFolder, BitmapImage image,
            IIdentification data)
        {
            this.IsFolder = isFolder;
            this.Image = image;
            this.isConnected = isConnected;
            this.data = data;

            eventAggregator.Subscribe(this);
        }

        public bool IsConnected => isConnected.Invoke();

        public bool IsFolder { get; }

        public bool HasDtmImageAndIsFolder => this.Image != null && this.IsFolder;

        /// <summary>
        /// Depends only on Image being null; IsFolder is not consulted.
        /// </summary>
        public bool NotDtmImageAndIsFolder => this.Image == null;

        public INodeIcon NodeIcon
        {
            get
            {
                // Signal is tested first, so data that implements both ISignal and INode gets the
                // signal icon; any other data gets null.
                if (this.data is ISignal signal)
                {
                    return signal.NodeType.GetIconName();
                }

                if (this.data is INode node)
                {
                    return node.BusNodeType.GetIconName();
                }

                return null;
            }
        }

        public string GroupedIconName
        {
            get
            {
                // Null, meaning no group icon, for nodes and for signals that are not grouped.
                if (this.data is ISignal signal && signal.IsGrouped)
                {
                    return IconNames.Group;
                }

                return null;
            }
        }

        public string SplitIconName
        {
            get
            {
                // Null, meaning no split icon, for nodes and for signals that are not split.
                if (this.data is ISignal signal && signal.IsSplitted)
                {
                    return IconNames.Split;
                }

                return null;
            }
        }

        public bool Input
        {
            get
            {
                // False for any data that is not a signal, such as nodes.
                if (this.data is ISignal signal)
                {
                    return signal.Input;
                }

                return false;
            }
        }

        public BitmapImage Image { get; }
    }
}
