/*
 * Builds the "KrcIoSignals" document. Initialize fills Signals from Signal.Create, ignoring the
 * target, and WriteXml writes one Signal element per entry in the sorted order. Initialize must
 * run first.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcSignals1
{
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using BelneVel.SignalConnection.Common;

    internal class KrcSignalsRoot : IConfigurationDom, IXmlSerializable
    {
        #region Public Properties

        public List<Signal> Signals { get; set; }

        #endregion

        #region Public Methods and Operators

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void Initialize(IXmlGenerationContext context, object target)
        {
            this.Signals = Signal.Create(context);
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("KrcIoSignals");

            // Signals is not null-checked, so WriteXml depends on Initialize having run.
            foreach (Signal signal in this.Signals)
            {
                signal.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
