/*
 * Finds the node in a node tree that carries a given signal by walking the tree depth-first, with
 * each node's children listed before the node itself. Both Flatten overloads produce this
 * post-order sequence. The public overload does so for several roots and collects the result
 * eagerly into a list.
 */
using Syritia.SignalConnection;
using LanviTix.FieldBus.Extensions;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Wov.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanviTix.FieldBus.Wov.Implementation.Extension
{
    internal static class NodeExtension
    {
        public static INode GetParentNodeForSignal(this INode node, ISignal signal)
        {
            // In post-order a matching descendant comes before any matching ancestor, so the
            // deepest match wins. Signals are compared only by SelectionIdentification, and null
            // is returned when no bus node matches.
            return node.Flatten(x => x.Children).FirstOrDefault(n => n is ISignalsBusNode bn && bn.Signals != null && bn.Signals.Any(s => s.SelectionIdentification == signal.SelectionIdentification)) is ISignalsBusNode busNode ? busNode : null;
        }

        private static IEnumerable<INode> Flatten(this INode node, Func<INode, IEnumerable<INode>> selector)
        {
            return selector(node).SelectMany(c => c.Flatten(selector)).Concat(new[] { node });
        }

        public static IEnumerable<INode> Flatten(this IEnumerable<INode> nodes, Func<INode, IEnumerable<INode>> selector)
        {
            var result = new List<INode>();
            foreach (var node in nodes)
            {
                result.AddRange(selector(node).SelectMany(c => c.Flatten(selector)).Concat(new[] { node }));
            }

            return result;
        }
    }
}
