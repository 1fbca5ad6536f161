/*
 * Computes the NrOfInOut option as the number of KrcIoAdapter signals that are indexed, digital
 * and inputs, and writes it as the value attribute of a NrOfInOut element.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.SignalConnection;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class NrOfInOut : IXmlSerializable
    {
        #region Constructors and Destructors

        public NrOfInOut(IXmlGenerationContext context)
        {
            // Reads the signals grouped under the KrcIoAdapter provider key; Value starts at 0 and
            // is incremented only here.
            foreach (IIOSignal signal in context.SignalsByProvider["KrcIoAdapter"])
            {
                var krcSignal = signal as IIndexedKrcSignal;

                // Outputs, analog signals and signals without an index are skipped. Each matching
                // signal counts once regardless of bit width, so three 1-bit inputs and one 8-bit
                // input give 4.
                if (krcSignal != null && krcSignal is IDigitalKrcSignal && krcSignal.IOType == IOType.IN)
                {
                    Value++;
                }
            }
        }

        #endregion

        #region Public Properties

        public int Value { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the schema.
        /// </summary>
        /// <returns>The schema.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("NrOfInOut");
            writer.WriteStartAttribute("value");
            writer.WriteValue(Value);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        #endregion
    }
}
