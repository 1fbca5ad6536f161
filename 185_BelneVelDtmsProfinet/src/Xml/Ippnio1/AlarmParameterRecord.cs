/*
 * Holds the alarm communication-relation parameters of an application relation and writes them as
 * one AlCRPara element. The values come from an AlarmCR of the parameter schema or, when none is
 * given, from fixed defaults. The parameterless constructor leaves every property at its type
 * default.
 */
using System.Xml;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class AlarmParameterRecord : IXmlWritable
    {
        public AlarmParameterRecord()
        {
        }

        public AlarmParameterRecord(AlarmCR alarmCr)
        {
            // The block version and the user priority are fixed, whatever the source AlarmCR
            // holds.
            this.BlVers = 0x0100;
            this.AlarmPriority = AlarmPriority.User;

            // A null AlarmCR is allowed and yields the built-in default set below instead of
            // failing.
            if (alarmCr == null)
            {
                this.AlarmParameterType = AlarmParameterType.DataRtaPdu;
                this.Timeout = 100;
                this.NumberOfRetries = 3;
                this.MaxAlarmLength = 200;
                this.LocalAlarmReference = 0;
            }
            else
            {
                // Only alarm type 1 maps to the plain RTA PDU type; every other value becomes the
                // UDP RTA PDU type.
                this.AlarmParameterType = alarmCr.alarmCRType == 1 ? AlarmParameterType.DataRtaPdu : AlarmParameterType.UdpRtaPdu;
                // The RTA timeout factor is stored unchanged as Timeout; no scaling is applied
                // here.
                this.Timeout = alarmCr.rtaTimeoutFactor;
                this.NumberOfRetries = alarmCr.rtaRetries;
                this.LocalAlarmReference = alarmCr.localAlarmReference;
                this.MaxAlarmLength = alarmCr.maxAlarmDataLength;
            }
        }

        public AlarmParameterType AlarmParameterType { get; set; }

        public AlarmPriority AlarmPriority { get; set; }

        public ushort BlVers { get; set; }

        public ushort LocalAlarmReference { get; set; }

        public ushort MaxAlarmLength { get; set; }

        public ushort NumberOfRetries { get; set; }

        public ushort Timeout { get; set; }

        /// <summary>
        /// Writes the specified XML structure.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            // All seven attributes are always written, in this fixed order. The type and priority
            // are formatted by ToXmlString, and the numbers are written as they stand.
            writer.WriteStartElement(@"AlCRPara");

            SerializerHelper.WriteAttribute(writer, @"BlVers", this.BlVers);
            SerializerHelper.WriteAttribute(writer, @"AlCRPrTp", this.AlarmParameterType.ToXmlString());
            SerializerHelper.WriteAttribute(writer, @"Prio", this.AlarmPriority.ToXmlString());
            SerializerHelper.WriteAttribute(writer, @"RTATmout", this.Timeout);
            SerializerHelper.WriteAttribute(writer, @"Retr", this.NumberOfRetries);
            SerializerHelper.WriteAttribute(writer, @"LocAlRef", this.LocalAlarmReference);
            SerializerHelper.WriteAttribute(writer, @"MaxAlLen", this.MaxAlarmLength);

            writer.WriteEndElement();
        }
    }
}
