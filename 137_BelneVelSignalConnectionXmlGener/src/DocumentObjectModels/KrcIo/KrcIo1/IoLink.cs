/*
 * Derives bit-level I/O links from signal connections whose two ends both belong to the
 * KrcIoAdapter provider, and writes each link as an IOLink element holding a KRC input index and a
 * KRC output index. Create walks every error-free connection and expands each end into its digital
 * KRC signals with GetDigitalKrcSignals. It then checks that one end is an input and the other an
 * output with equal bit spans, and pairs the indexes bit by bit. MaxIndex and MinIndex give the
 * inclusive bit range of a signal list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.SignalConnection;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class IoLink : IXmlSerializable
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IoLink"/> class.
        /// </summary>
        public IoLink()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IoLink"/> class.
        /// </summary>
        /// <param name="krcInputIndex">Index of the KRC input.</param>
        /// <param name="krcOutputIndex">Index of the KRC output.</param>
        private IoLink(int krcInputIndex, int krcOutputIndex)
            : this()
        {
            // Called only from Create, which always passes the input-side index first regardless
            // of connection direction.
            KrcInputIndex = krcInputIndex;
            KrcOutputIndex = krcOutputIndex;
        }

        #endregion

        #region Public Properties

        public int KrcInputIndex { get; set; }

        public int KrcOutputIndex { get; set; }

        #endregion

        #region Public Methods and Operators

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("IOLink");

            writer.WriteStartAttribute("krcInputIndex");
            writer.WriteValue(KrcInputIndex);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("krcOutputIndex");
            writer.WriteValue(KrcOutputIndex);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the I/O links from all verified digital KRC signals.
        /// </summary>
        /// <param name="context">The XML-Generation context.</param>
        /// <returns>The list of IoLink.</returns>
        internal static List<IoLink> Create(IXmlGenerationContext context)
        {
            List<IoLink> ioLinks = new List<IoLink>();

            foreach (Syritia.SignalConnection.IConnection connection in context.SignalConnectionService.Connections.AllConnections)
            {
                // Connections flagged with an error produce no links and raise nothing.
                if (!connection.Error)
                {
                    string providerName = connection.From.SignalProviderSystemName;

                    // Both ends must name the same provider, and that provider must be
                    // "KrcIoAdapter"; connections between other providers are ignored.
                    if (providerName == connection.To.SignalProviderSystemName && providerName == "KrcIoAdapter")
                    {
                        IList<IKrcSignal> signalsFrom = GetDigitalKrcSignals(context, connection.From);
                        IList<IKrcSignal> signalsTo = GetDigitalKrcSignals(context, connection.To);

                        // A null list means that end contains a non-digital signal, so the
                        // connection is skipped instead of failing.
                        if (signalsFrom != null && signalsTo != null)
                        {
                            // Each list already has a single direction, so comparing the first
                            // elements compares the two ends; connecting two inputs or two outputs
                            // throws.
                            if (signalsFrom[0].IOType == signalsTo[0].IOType)
                            {
                                throw new InvalidOperationException();
                            }

                            var start1 = MaxIndex(signalsFrom);
                            var end1 = MinIndex(signalsFrom);
                            var start2 = MaxIndex(signalsTo);
                            var end2 = MinIndex(signalsTo);

                            // The inclusive spans must have the same width; connecting a 4-bit
                            // input to an 8-bit output throws instead of linking part of it.
                            if (start2 - end2 != start1 - end1)
                            {
                                throw new InvalidOperationException();
                            }

                            var temp = end1;
                            var temp2 = end2;

                            // Walks both ranges in step. Example: From is IN at index 10 with
                            // width 4 and To is OUT at index 20 with width 4, so start1=13,
                            // end1=10, start2=23 and end2=20, which gives the links (10,20),
                            // (11,21), (12,22) and (13,23).
                            while (temp <= start1)
                            {
                                if (signalsFrom[0].IOType == IOType.IN)
                                {
                                    ioLinks.Add(new IoLink(temp, temp2));
                                }
                                else
                                {
                                    // Here From is the output side, so the pair is swapped to keep
                                    // krcInputIndex first.
                                    ioLinks.Add(new IoLink(temp2, temp));
                                }

                                ++temp;
                                ++temp2;
                            }
                        }
                    }
                }
            }

            return ioLinks;
        }

        /// <summary>
        /// Returns the original KRC signals behind a connected signal when all of them are digital,
        /// share one direction and cover a range without gaps. Returns null as soon as any one of
        /// them is not digital.
        /// </summary>
        private static IList<IKrcSignal> GetDigitalKrcSignals(IXmlGenerationContext context, ConnectedSignal signal)
        {
            List<IKrcSignal> krcSignals = new List<IKrcSignal>();
            IOType direction = IOType.None;
            int minIndex = Int32.MaxValue;
            int bitCount = 0;

            // get the original signal and identify the IO direction and minimum index
            foreach (IKrcSignal krcSignal in (context.SignalConnectionService.GetConnectableSignal(signal)).GetOriginalSignals())
            {
                if (!(krcSignal is IDigitalKrcSignal))
                {
                    return null;
                }

                // Only IN and OUT are accepted; any other direction throws.
                if ((krcSignal.IOType != IOType.IN) && (krcSignal.IOType != IOType.OUT))
                {
                    throw new InvalidOperationException();
                }

                if (direction == IOType.None)
                {
                    direction = krcSignal.IOType;
                }
                else if (direction != krcSignal.IOType)
                {
                    // A connected signal whose original signals have mixed directions throws.
                    throw new InvalidOperationException();
                }

                bitCount += krcSignal.GetBitWidth();
                // Each digital signal must also be an IIndexedKrcSignal, or this cast throws.
                minIndex = Math.Min(minIndex, ((IIndexedKrcSignal)krcSignal).Index);

                krcSignals.Add(krcSignal);
            }

            // One past the last bit if the signals are packed without gaps; two 1-bit signals
            // starting at 0 give 2.
            int maxIndex = minIndex + bitCount;

            foreach (IIndexedKrcSignal krcSignal in krcSignals)
            {
                // Rejects gaps: signals at index 0 and index 2, each 1 bit wide, give maxIndex 2,
                // and 2+1 > 2 throws, while signals at 0 and 1 pass.
                if (krcSignal.Index + krcSignal.GetBitWidth() > maxIndex)
                {
                    throw new InvalidOperationException();
                }
            }

            return krcSignals;
        }

        /// <summary>
        /// Inclusive index of the highest bit, so index 10 with width 4 gives 13. An empty sequence
        /// returns Int32.MinValue.
        /// </summary>
        private static int MaxIndex(IEnumerable<IKrcSignal> signals)
        {
            int result = Int32.MinValue;

            foreach (IIndexedKrcSignal signal in signals)
            {
                result = Math.Max(result, signal.Index + signal.GetBitWidth() - 1);
            }

            return result;
        }

        /// <summary>
        /// Lowest start index among the signals; an empty sequence returns Int32.MaxValue.
        /// </summary>
        private static int MinIndex(IEnumerable<IKrcSignal> signals)
        {
            int result = Int32.MaxValue;

            foreach (IIndexedKrcSignal signal in signals)
            {
                result = Math.Min(result, signal.Index);
            }

            return result;
        }

        #endregion
    }
}
