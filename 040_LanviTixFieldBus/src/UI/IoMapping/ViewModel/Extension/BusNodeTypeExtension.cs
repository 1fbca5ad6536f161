/*
 * Provides helpers for IO tree nodes: a lookup from NodeType to the icon and tooltip shown for it,
 * and a depth-first flattening of a node tree. The icon table is built once and shared by all
 * callers. Several node types share an icon, such as KrcVariablesAdapter with Variable and
 * ExternalSignal with SimSignal.
 */
using System.Collections.Generic;
using LanviTix.FieldBus.Icons;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Extension
{
    internal static class BusNodeTypeExtension
    {
        /// <summary>
        /// Holds one NodeIcon instance per entry, so GetIconName returns that same instance on
        /// every call for a mapped type.
        /// </summary>
        private static readonly Dictionary<NodeType, INodeIcon> NodeTypeToIconNameDict =
            new Dictionary<NodeType, INodeIcon>
            {
                { NodeType.Variable, new NodeIcon(IconNames.Variable, Resource.VariableIconToolTip) },
                { NodeType.KrcVariablesAdapter, new NodeIcon(IconNames.Variable, Resource.VariableIconToolTip) },
                { NodeType.KrcIoAdapter, new NodeIcon(IconNames.Io, Resource.IoIconToolTip) },
                { NodeType.FdtSignalAdapter, new NodeIcon(IconNames.Bus, Resource.BusIconToolTip) },
                { NodeType.MPSignalAdapter, new NodeIcon(IconNames.Sps, Resource.SpsIconToolTip) },
                { NodeType.Behaviors, new NodeIcon(IconNames.BehaviorIcon, Resource.BehaviorsIconToolTip) },
                {
                    NodeType.Krc_Input_Digital, new NodeIcon(IconNames.DigitalInput, Resource.DigitalInputIconToolTip)
                },
                {
                    NodeType.Krc_Output_Digital,
                    new NodeIcon(IconNames.DigitalOutput, Resource.DigitalOutputIconToolTip)
                },
                { NodeType.GenericInputDigital, new NodeIcon(IconNames.DigitalInput, Resource.DigitalInputIconToolTip) },
                {
                    NodeType.GenericOutputDigital,
                    new NodeIcon(IconNames.DigitalOutput, Resource.DigitalOutputIconToolTip)
                },
                { NodeType.Krc_Input_Analog, new NodeIcon(IconNames.AnalogInput, Resource.AnalogInputIconToolTip) },
                { NodeType.Krc_Output_Analog, new NodeIcon(IconNames.AnalogOutput, Resource.AnalogOutputIconToolTip) },
                { NodeType.SimSignal, new NodeIcon(IconNames.SimSignal, Resource.SimSignalIconToolTip) },
                { NodeType.ExternalSignal, new NodeIcon(IconNames.SimSignal, Resource.SimSignalIconToolTip) }
            };

        /// <summary>
        /// Lazy pre-order walk in which each node is yielded before its descendants. Example: A
        /// with children B and C, where B has child D, yields A, B, D, C. A null child list ends
        /// that branch, but a null node throws when its Children is read.
        /// </summary>
        public static IEnumerable<INode> Flatten(this IEnumerable<INode> nodes)
        {
            foreach (var node in nodes)
            {
                yield return node;

                if (node.Children != null)
                {
                    foreach (var child in node.Children.Flatten())
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// Unmapped node types fall back to NodeIcon.DummyIcon() instead of throwing.
        /// </summary>
        public static INodeIcon GetIconName(this NodeType nodeType)
        {
            return NodeTypeToIconNameDict.ContainsKey(nodeType)
                ? NodeTypeToIconNameDict[nodeType]
                : NodeIcon.DummyIcon();
        }
    }
}
