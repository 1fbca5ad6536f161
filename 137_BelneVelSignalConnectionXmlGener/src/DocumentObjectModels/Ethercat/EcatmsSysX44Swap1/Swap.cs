using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatmsSysX44Swap1
{
    /// <summary>
    /// Defines Swap object.
    /// </summary>
    internal class Swap : IXmlSerializable
    {
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether [byte order]. = IsInput
        /// true if signal is input and otherwise output.
        /// , type=BooleanType use=required
        /// </summary>
        /// <value>
        ///   <c>true</c> if [byte order]; otherwise, <c>false</c>.
        /// </value>
        internal bool IsInput { get; set; }

        /// <summary>
        /// Gets or sets the length.
        /// May have one of the following values (=nrOfBytes):
        /// 2 (swap),
        /// 4 (swapall).
        /// , type=UshortType use=required
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        internal uint Length { get; set; }

        /// <summary>
        /// Gets or sets the offset.
        /// Offset from the b0-byte  in a byte array (=byteOffset).
        /// , type=UshortType use=required
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        internal uint Offset { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the XML schema.
        /// </summary>
        /// <returns>XML schema.</returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // no schema used, because code is generated
            return null;
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">Reader to read serialized object from.</param>
        /// <exception cref="NotSupportedException">always thrown because not used</exception>
        public void ReadXml(XmlReader reader)
        {
            // Not used, we just generate the XML file .
            throw new NotSupportedException();
        }


        /// <summary>
        /// Write XML data to given XML <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">Xml writer used for serialization</param>
        /// <remarks>No validation against schema</remarks>
        public void WriteXml(XmlWriter writer)
        {
            // The attributes are written in the order Offset, Length, IsInput.
            writer.WriteStartElement("Swap");

            writer.WriteStartAttribute("Offset");
            writer.WriteValue(this.Offset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("Length");
            writer.WriteValue(this.Length);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("IsInput");
            writer.WriteValue(this.IsInput);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns one Swap for each signal of the given DTM that swaps more than one byte. Offset
        /// is a byte offset: the signal's bit offset divided by 8, plus the container offset for
        /// its direction. For example, bit offset 40 with input offset 0 gives Offset 5. If the DTM
        /// has no such signals, the result is empty.
        /// </summary>
        internal static List<Swap> Create(IXmlGenerationContext context, IDtmProxy dtm, int inputOffset, int outputOffset)
        {
            List<Swap> swaps = new List<Swap>();
            foreach (var fdtSignal in context.GetSignalsForDtm(dtm))
            {
                long memoryOffset;
                // A SwappedBytes value of 0 or 1 leaves nothing to swap, so no entry is made.
                if (fdtSignal.SwappedBytes > 1)
                {
                    // get conatainer relative offset
                    memoryOffset = (long)(context.GetAddress(fdtSignal).MemoryOffset >> 3);

                    // make relative offset to absolute offset
                    if (fdtSignal.IOType == IOType.Input)
                    {
                        memoryOffset += inputOffset;
                    }
                    else
                    {
                        memoryOffset += outputOffset;
                    }
                    swaps.Add(new Swap()
                    {
                        IsInput = fdtSignal.IOType == IOType.Input,
                        Length = (uint)fdtSignal.SwappedBytes,
                        Offset = (uint)memoryOffset
                    });
                }
            }
            return swaps;
        }
        #endregion
    }
}
