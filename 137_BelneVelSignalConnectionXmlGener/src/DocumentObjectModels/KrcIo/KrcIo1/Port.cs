/*
 * Shared base of Input and Output. For one direction it builds a Digital and an Analog signal
 * section from the context and the process data. WriteXml writes Digital then Analog with no
 * enclosing element, leaving the wrapper to the subclass.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.SignalConnection;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public abstract class Port : IXmlSerializable
    {
        #region Constructors and Destructors

        public Port(IXmlGenerationContext context, ProcessData processData, IOType direction)
        {
            // Both sections are built for the same direction that the subclass passes in.
            Digital = new Digital(context, processData, direction);
            Analog = new Analog(context, processData, direction);
        }

        #endregion

        #region Public Properties

        public Analog Analog { get; set; }

        public Digital Digital { get; set; }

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
            Digital.WriteXml(writer);
            Analog.WriteXml(writer);
        }

        #endregion
    }
}
