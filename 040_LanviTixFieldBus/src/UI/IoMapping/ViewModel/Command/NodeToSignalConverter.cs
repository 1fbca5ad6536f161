/*
 * Turns the raw items selected in an IO tree panel into signals and the signal provider they
 * belong to. Only nodes with a parent are kept. A node counts as a signal when its data is an
 * ISignal and its parent's data is an ISignalProvider. Signals is a deferred query, so HasSignals
 * and TryParse each enumerate the selection again.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Command
{
    internal class NodeToSignalConverter
    {
        private readonly IEnumerable<ITreeNodeWrapper> treeNodes;

        public NodeToSignalConverter(object[] nodes)
        {
            // Null items are dropped by x?.Parent, while an item of another type makes Cast throw
            // once the query is enumerated.
            treeNodes = nodes?.Cast<ITreeNodeWrapper>().Where(x => x?.Parent != null);
        }

        public bool HasSignals => Signals.Any();

        /// <summary>
        /// Taken from the first kept node only, whether or not that node is a signal, so a
        /// selection spanning two providers reports just the first one's.
        /// </summary>
        public ISignalProvider SignalProvider => treeNodes?.FirstOrDefault()?.Parent.Data as ISignalProvider;

        public IEnumerable<ISignal> Signals
        {
            get
            {
                if (treeNodes == null)
                {
                    return System.Array.Empty<ISignal>();
                }

                return
                    treeNodes.Where(node =>
                            node.Parent != null && node.Parent.Data is ISignalProvider && node.Data is ISignal)
                        .Select(x => x.Data as ISignal);
            }
        }

        public bool TryParse => Signals != null && Signals.Any() && SignalProvider != null;
    }
}
