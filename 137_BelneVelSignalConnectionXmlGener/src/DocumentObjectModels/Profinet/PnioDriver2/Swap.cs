/*
 * Describes one byte-swap region in a device's process image and writes it as a Swap element with
 * Offset, Length and IsInput attributes. Create builds the list for one DTM from the context's
 * signals. It keeps only signals that swap more than one byte, and sets each offset to the
 * signal's byte offset plus one of two caller-supplied offsets, chosen by IO type. Device calls
 * Create once and writes the entries inside its own element.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.Fdt.Container;
using Syritia.SignalConnection;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2
{
    internal class Swap : IXmlSerializable
    {
        internal bool IsInput { get; set; }

        internal uint Length { get; set; }

        internal uint Offset { get; set; }

        public XmlSchema GetSchema ()
        {
            // Not implemented
            return null;
        }

        public void ReadXml (XmlReader reader)
        {
            throw new System.NotSupportedException ();
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement ("Swap");
            writer.WriteStartAttribute ("Offset");
            writer.WriteValue (this.Offset);
            writer.WriteEndAttribute ();
            writer.WriteStartAttribute ("Length");
            writer.WriteValue (this.Length);
            writer.WriteEndAttribute ();
            writer.WriteStartAttribute ("IsInput");
            writer.WriteValue (this.IsInput);
            writer.WriteEndAttribute ();
            writer.WriteEndElement ();
        }

        internal static List<Swap> Create (IXmlGenerationContext context, IDtmProxy dtm, int inputOffset, int outputOffset)
        {
            // Get all swaps for signals
            List<Swap> swaps = new List<Swap> ();
            // A DTM with no qualifying signals gets an empty list, never null.
            foreach (IFdtSignal signal in context.GetSignalsForDtm (dtm))
            {
                // Signals whose SwappedBytes is 0 or 1 produce no entry.
                if (signal.SwappedBytes > 1)
                {
                    // If this signal swaps bytes, get the byte offset and length of the swap
                    long byteOffset = signal.Address.ByteOffset;
                    if (signal.IOType != IOType.Input)
                    {
                        byteOffset += inputOffset;
                    }
                    else
                    {
                        byteOffset += outputOffset;
                    }
                    // IsInput is taken directly from the signal's IO type, and the swap length is
                    // the signal's SwappedBytes count.
                    swaps.Add (new Swap
                    {
                        IsInput = signal.IOType == IOType.Input,
                        Length = (uint) signal.SwappedBytes,
                        Offset = (uint) byteOffset
                    });
                }
            }

            // Return a collection with all swaps
            return swaps;
        }
    }
}
