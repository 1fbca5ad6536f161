/*
 * Describes the number format of an analog KRC signal, either signed or unsigned plus a
 * calibration factor, and writes it as a Format element with type and cal attributes.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class Format : IXmlSerializable
    {
        #region Constructors and Destructors

        internal Format(IAnalogKrcSignal krcSignal)
        {
            // Signedness comes only from the signal's data type; any type for which IsSigned is
            // false becomes Unsigned.
            if (krcSignal.DataType.IsSigned())
            {
                Type = FormatType.Signed;
            }
            else
            {
                Type = FormatType.Unsigned;
            }

            CalibrationFactor = krcSignal.CalibrationFactor;
        }

        #endregion

        #region Public Properties

        public ulong CalibrationFactor { get; set; }

        public FormatType Type { get; set; }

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
            writer.WriteStartElement("Format");

            writer.WriteStartAttribute("type");
            // Only Signed maps to "signed"; every other FormatType value is written as "unsigned".
            writer.WriteValue(Type == FormatType.Signed ? "signed" : "unsigned");
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("cal");
            // Written as the decimal string of the ulong, so a factor of 1000 becomes cal="1000".
            writer.WriteValue(CalibrationFactor.ToString());
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        #endregion
    }
}
