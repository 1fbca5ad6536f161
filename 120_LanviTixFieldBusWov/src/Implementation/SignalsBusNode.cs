/*
 * A bus tree node that also carries a signal list and can map a selection identification to the
 * SelectionIdentification of a matching project signal. The search goes depth-first through child
 * nodes that are themselves signal nodes before it checks the node's own signals, and the first
 * hit wins. The public search and its static helper for children match by different rules, so a
 * child can match on a string that the node itself would not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Wov.Implementation.Extension;
using LanviTix.FieldBus.Wov.Interfaces;
using BelneVel.SignalConnection.Common.KrcSpecific;
using TelveVo.UX.Shared;
using Image = System.Windows.Media.Imaging.BitmapImage;

namespace LanviTix.FieldBus.Wov.Implementation
{
    public class SignalsBusNode : BusNode, ISignalsBusNode
    {
        public SignalsBusNode(NodeType busNodeType, IEnumerable<INode> children, ITreeItem signalProviderTreeItem,
            Image image, IEnumerable<ISignal> signals)
            : base(busNodeType, children, image, signalProviderTreeItem)
        {
            // The sequence is stored as given and is enumerated again on each search or HasSignal
            // call.
            Signals = signals;
        }

        public string GetSignalIdent(string selectionIdentification)
        {
            foreach (ISignalsBusNode childBusNode in Children.OfType<ISignalsBusNode>())
            {
                var result = GetSignalIdent(childBusNode, selectionIdentification);

                if (result != null)
                    return result;
            }

            // A signal matches when its FullName, or for a user-defined FDT signal its
            // ChannelPath, equals the identification under EqualsIgnoreSlash; items that are not
            // IProjectSignal are skipped, and null is returned when nothing matches.
            foreach (var projectSignal in Signals.OfType<IProjectSignal>())
            {
                foreach (var signal in projectSignal.GetOriginalSignals())
                {
                    if (!selectionIdentification.EqualsIgnoreSlash(signal.FullName)
                        && !(signal is IUserDefinedFdtSignal userDefinedFdtSignal
                             && selectionIdentification.EqualsIgnoreSlash(userDefinedFdtSignal.ChannelPath)))
                        continue;

                    return projectSignal.SelectionIdentification;
                }
            }

            return null;
        }

        public IEnumerable<ISignal> Signals { get; }

        public bool HasSignal(ISignal signal)
        {
            // Only IProjectSignal entries count, and the match uses ordinal string equality on
            // SelectionIdentification.
            return Signals.OfType<IProjectSignal>().Any(x => x.SelectionIdentification == signal.SelectionIdentification);
        }

        private static string GetSignalIdent(ISignalsBusNode node, string selectionIdentification)
        {
            foreach (ISignalsBusNode childBusNode in node.Children.OfType<ISignalsBusNode>())
            {
                var result = GetSignalIdent(childBusNode, selectionIdentification);

                if (result != null)
                    return result;
            }

            foreach (var projectSignal in node.Signals.OfType<IProjectSignal>())
            {
                // Child nodes are matched case-insensitively on the wrapped signal's SystemName or
                // on a user-defined FDT ChannelPath, without the slash-ignoring comparison used at
                // the top level.
                if (string.Equals(projectSignal.OriginalSignal.SystemName, selectionIdentification, StringComparison.InvariantCultureIgnoreCase))
                    return projectSignal.SelectionIdentification;

                foreach (var originalSignal in projectSignal.GetOriginalSignals().OfType<IUserDefinedFdtSignal>())
                {
                    if (string.Equals(originalSignal.ChannelPath, selectionIdentification, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return projectSignal.SelectionIdentification;
                    }
                }
            }

            return null;
        }
    }
}
