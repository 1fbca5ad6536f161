/*
 * Holds the Stream option, the busses derived from the process data, and writes them as Bus
 * elements inside a single Stream element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class Stream : IXmlSerializable
    {
        #region Constructors and Destructors

        public Stream(ProcessData processData)
        {
            // Only segments using the PNIODriver or EIPIODriver driver contribute, with one Bus
            // per distinct instance name.
            Busses = Bus.Create(processData);
        }

        #endregion

        #region Public Properties

        public List<Bus> Busses { get; set; }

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
            // Always emitted, even when Busses is null or empty, which gives an empty Stream
            // element.
            writer.WriteStartElement("Stream");

            // Busses
            if (Busses != null)
            {
                foreach (Bus bus in Busses)
                {
                    bus.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
