/*
 * Gathers the Options section: data integrity switched on, the NrOfInOut count and the Stream bus
 * list, all built once in the constructor. WriteXml writes the children in that fixed order inside
 * an Options element and leaves out any child set to null, so clearing a property drops its
 * section.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class Options : IXmlSerializable
    {
        #region Constructors and Destructors

        public Options(IXmlGenerationContext context, ProcessData processData)
        {
            // Always constructed with true here, and nothing in this class changes it afterwards.
            DataIntegrity = new DataIntegrity(true);
            NrOfInOut = new NrOfInOut(context);
            Stream = new Stream(processData);
        }

        #endregion

        #region Public Properties

        public DataIntegrity DataIntegrity { get; set; }

        public NrOfInOut NrOfInOut { get; set; }

        public Stream Stream { get; set; }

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
            writer.WriteStartElement("Options");

            if (DataIntegrity != null)
            {
                DataIntegrity.WriteXml(writer);
            }

            if (NrOfInOut != null)
            {
                NrOfInOut.WriteXml(writer);
            }

            if (Stream != null)
            {
                Stream.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
