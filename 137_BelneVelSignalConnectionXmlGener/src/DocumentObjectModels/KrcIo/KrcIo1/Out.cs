/*
 * Digital output signal that writes the shared ADigitalSignal content inside an Out element.
 */
using System.Xml;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class Out : ADigitalSignal
    {
        #region Constructors and Destructors

        public Out(IConnection connection, ProcessData processData)
            : base(connection, processData)
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteXml(XmlWriter writer)
        {
            // Overrides the base method, so the Out wrapper appears even when the signal is
            // written through an ADigitalSignal reference.
            writer.WriteStartElement("Out");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
}
