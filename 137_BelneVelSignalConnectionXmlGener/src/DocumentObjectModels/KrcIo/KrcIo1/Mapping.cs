/*
 * Builds the Mapping section from an IoLinking part plus Input and Output ports, whose digital
 * signal lists Optimize compacts before anything is written. Optimize changes those lists in
 * place, so the Input and Output objects end up holding the merged signals. WriteXml emits Output,
 * then Input, then IoLinking inside one Mapping element.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class Mapping : IXmlSerializable
    {
        #region Constructors and Destructors

        public Mapping(IXmlGenerationContext context, ProcessData processData)
        {
            IoLinking = new IoLinking(context);
            Input = new Input(context, processData);
            Output = new Output(context, processData);

            // Runs after both ports are built, and each direction is compacted on its own, so an
            // input is never merged with an output.
            Optimize(Input.Digital.Signals);
            Optimize(Output.Digital.Signals);
        }

        #endregion

        #region Public Properties

        public Input Input { get; set; }

        public IoLinking IoLinking { get; set; }

        public Output Output { get; set; }

        #endregion

        #region Public Methods and Operators

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Mapping");
            Output.WriteXml(writer);
            Input.WriteXml(writer);
            IoLinking.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Merges runs of digital signals that are contiguous both in KRC index and in bit offset
        /// within the same segment. Example: A has KrcStartIndex 5, BitSize 2 and bit offset 16,
        /// and B has KrcStartIndex 7 and bit offset 18 in the same segment. They become one signal:
        /// A takes B's End and B is removed from the list.
        /// </summary>
        private static void Optimize(List<ADigitalSignal> signals)
        {
            // Sort the list
            signals.Sort();

            // Group by segment id
            var segmentLists = new Dictionary<int, List<ADigitalSignal>>();

            // Groups are filled from the sorted list, so each segment group keeps the sorted order
            // that the neighbour test below relies on.
            foreach (ADigitalSignal signal in signals)
            {
                if (!segmentLists.ContainsKey(signal.SegmentId))
                {
                    segmentLists.Add(signal.SegmentId, new List<ADigitalSignal>());
                }

                segmentLists[signal.SegmentId].Add(signal);
            }

            // Join each segment group
            foreach (List<ADigitalSignal> segmentSignals in segmentLists.Values)
            {
                // The current run head, reset for every segment group so signals from different
                // segments are never joined.
                ADigitalSignal combinedSignal = null;

                foreach (ADigitalSignal segmentSignal in segmentSignals)
                {
                    // The first signal of a group starts a run.
                    if (combinedSignal == null)
                    {
                        combinedSignal = segmentSignal;
                    }
                    else
                    {
                        // Test if this output signal can be combined with the previous one
                        if ((combinedSignal.KrcStartIndex + combinedSignal.BitSize == segmentSignal.KrcStartIndex)
                            &&
                            (combinedSignal.Start.TotalBitOffset + combinedSignal.BitSize == segmentSignal.Start.TotalBitOffset))
                        {
                            // Combine consecutive signals
                            combinedSignal.End = segmentSignal.End;

                            // Remove the combined signal
                            signals.Remove(segmentSignal);
                        }
                        else
                        {
                            // This is not a consecutive signal, just continue with the next one
                            combinedSignal = segmentSignal;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
