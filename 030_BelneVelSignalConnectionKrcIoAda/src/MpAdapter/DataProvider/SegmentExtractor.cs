/*
 * Derives IO segment configurations either from a device's variables or from the "Segments"
 * properties of a catalog option description. CalculateFromVariables groups variables by segment
 * id and spans each group in bytes. ContainsSegmentInformation checks that the catalog holds a
 * Segments node with a non-empty Input or Output child, and LoadFromCatalog then turns each child
 * of those nodes into a configuration. Both paths return separate input and output lists of
 * MpIOConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Aif;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider {
    public static class SegmentExtractor {
        /// <summary>
        /// Bits per byte, used to turn bit offsets into byte indices.
        /// </summary>
        private const int BlocksOfEight = 8;

        public static void CalculateFromVariables(
            IEnumerable<IMpVariable> variables,
            out List<IMpIOConfiguration> inputs,
            out List<IMpIOConfiguration> outputs
        ) {
            if (variables == null) {
                throw new ArgumentNullException("variables");
            }

            inputs = new List<IMpIOConfiguration>();
            outputs = new List<IMpIOConfiguration>();

            // Each group has at least one variable, so the first and last elements below always
            // exist.
            var variablesGroupedBySegment = variables.GroupBy(m => m.SegmentId);

            foreach (var segmentVariables in variablesGroupedBySegment) {
                // Sorted by bit offset so the first and last entries bound the segment.
                List<IMpVariable> currentList = segmentVariables.OrderBy(m => m.BitOffset).ToList();
                // Despite its name this is a byte index: bit offset 19 divided by 8 and truncated
                // gives 2.
                int firstBit = (int) Math.Truncate(currentList[0].BitOffset/(double) BlocksOfEight);
                // Byte index of the last variable plus its type's byte size: offset 40 gives 5,
                // and a size of 4 gives 9, so the length below is 9 - 2 = 7.
                int lastBit = (int) Math.Truncate(currentList[currentList.Count - 1].BitOffset/(double) BlocksOfEight) +
                              ConnectionHelper.GetByteSizeFromIecType(currentList[currentList.Count - 1].DataType);

                // The lowest-offset variable decides the direction of the whole segment.
                if (currentList[0].IOType == Syritia.SignalConnection.IOType.Input) {
                    // With first 2, last 9 and segment 3 this gives "%IB2...%IB9@3".
                    string address = String.Format("{0}{1}...{0}{2}@{3}", "%IB", firstBit, lastBit, segmentVariables.Key);

                    // The address string goes in the second constructor argument, the position
                    // that LoadSegmentsFromProperties fills with the catalog Name.
                    inputs.Add(new MpIOConfiguration(
                        String.Empty,
                        address,
                        String.Empty,
                        firstBit,
                        lastBit - firstBit,
                        segmentVariables.Key,
                        string.Empty
                    ));
                } else {
                    string address = String.Format("{0}{1}...{0}{2}@{3}", "%OB", firstBit, lastBit, segmentVariables.Key);

                    outputs.Add(new MpIOConfiguration(
                        String.Empty,
                        address,
                        String.Empty,
                        firstBit,
                        lastBit - firstBit,
                        segmentVariables.Key,
                        string.Empty
                    ));
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any level of PropertiesRoot, Nodes or Segments is missing, or
        /// when neither Input nor Output has children.
        /// </summary>
        public static bool ContainsSegmentInformation(IOptionDescription catalog) {
            if (catalog == null) {
                return false;
            }

            if (catalog.PropertiesRoot == null) {
                return false;
            }

            IPropertiesNode props = catalog.PropertiesRoot;
            if (props.Nodes == null) {
                return false;
            }

            if (!props.Nodes.Contains("Segments")) {
                return false;
            }

            IPropertiesNode segments = props.Nodes["Segments"];
            if (!ContainsSubNodes(segments, "Input")
                && !ContainsSubNodes(segments, "Output")) {
                return false;
            }

            return true;
        }

        public static void LoadFromCatalog(IOptionDescription optionDescription, out List<IMpIOConfiguration> inputs,
            out List<IMpIOConfiguration> outputs) {
            if (optionDescription == null) {
                throw new ArgumentNullException("optionDescription");
            }

            // Throws when the Segments node is absent; callers can check first with
            // ContainsSegmentInformation.
            IPropertiesNode segments = optionDescription.PropertiesRoot.GetPropertiesNode("Segments");

            if (segments == null) {
                throw new ArgumentException("optionDescription does not contain segments information in PropertiesRoot.");
            }

            inputs = LoadSegmentsFromProperties(segments, "Input");
            outputs = LoadSegmentsFromProperties(segments, "Output");
        }

        /// <summary>
        /// A subnode that exists but has no children counts as absent.
        /// </summary>
        private static bool ContainsSubNodes(IPropertiesNode node, string nodeName) {
            if (!node.Nodes.Contains(nodeName)) {
                return false;
            }

            IPropertiesNode subNode = node.Nodes[nodeName];
            if (subNode == null) {
                return false;
            }

            if (subNode.Nodes.Count == 0) {
                return false;
            }

            return true;
        }

        private static List<IMpIOConfiguration> LoadSegmentsFromProperties(
            IPropertiesNode node,
            string path
        ) {
            List<IMpIOConfiguration> result = new List<IMpIOConfiguration>();
            IPropertiesNode directionNode = node.GetNode(path);

            // A missing direction node gives an empty list, so a catalog with only Input yields no
            // outputs.
            if (directionNode == null) {
                return result;
            }

            // Each child becomes one configuration, in node order, read from its Name, Comment,
            // StartByte, SegmentId and Length values.
            foreach (IPropertiesNode segmentNode in directionNode.Nodes) {
                string groupName = segmentNode.GetValue<string>("Name");
                string comment = segmentNode.GetValue<string>("Comment");
                int startByte = segmentNode.GetValue<int>("StartByte");
                int segmentId = segmentNode.GetValue<int>("SegmentId");
                int length = segmentNode.GetValue<int>("Length");

                result.Add(new MpIOConfiguration(
                    String.Empty,
                    groupName,
                    comment,
                    startByte,
                    length,
                    segmentId,
                    string.Empty
                ));
            }

            return result;
        }
    }
}
