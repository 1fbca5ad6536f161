/*
 * Output side of the KRC I/O mapping: a Port built for IOType.OUT whose content is wrapped in an
 * Output element.
 */
using System.Xml;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class Output : Port
    {
        #region Constructors and Destructors

        public Output(IXmlGenerationContext context, ProcessData processData)
            : base(context, processData, Syritia.SignalConnection.IOType.OUT)
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Hides the non-virtual Port.WriteXml, so the Output wrapper appears only when this is
        /// called through an Output-typed reference, as Mapping does.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Output");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
}
