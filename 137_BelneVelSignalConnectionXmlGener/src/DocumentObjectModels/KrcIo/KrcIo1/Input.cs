/*
 * Input side of the KRC I/O mapping: a Port built for IOType.IN whose content is wrapped in an
 * Input element.
 */
using System.Xml;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class Input : Port
    {
        #region Constructors and Destructors

        public Input(IXmlGenerationContext context, ProcessData processData)
            : base(context, processData, Syritia.SignalConnection.IOType.IN)
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Port.WriteXml is not virtual, so this method hides it. Only calls through an Input-typed
        /// reference, as Mapping makes, emit the Input wrapper.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Input");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
}
