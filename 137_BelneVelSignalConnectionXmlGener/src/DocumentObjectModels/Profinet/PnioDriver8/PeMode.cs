/*
 * Describes the ProfiEnergy pause modes of the driver-8 document. Create reads, for each mode, the
 * time to pause, minimum length of stay and time to operate from the communication DTM's numbered
 * ProfiEnergy settings. It returns the modes in a list whose order is the order they are written.
 * WriteXml emits one PEMode element per mode, with the mode's numeric ID and the three times as
 * attributes.
 */
using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver8
{
    internal class PeMode : IXmlSerializable
    {
        #region properties

        internal ProfiEnergyMode Id { get; set; }

        internal uint TimeMinLengthOfStay { get; set; }

        internal uint TimeToOperate { get; set; }

        internal uint TimeToPause { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Firmware older than 8.7.0 gets three modes, starting with DriveBusOff; newer firmware
        /// gets only BrakeApplied and Hibernate. A missing or empty firmware string counts as
        /// older; a malformed one throws.
        /// </summary>
        internal static List<PeMode> Create(IDtmProxy communicationDtm)
        {
            // List order is fixed: DriveBusOff when present, then BrakeApplied, then Hibernate.
            List<PeMode> modeList = new List<PeMode>();

            var firmwareVersion = communicationDtm.FirmwareVersion();
            // IsNullOrWhiteSpace short-circuits, so a blank string is never parsed.
            if(string.IsNullOrWhiteSpace(firmwareVersion) || new System.Version(firmwareVersion) < new System.Version("8.7.0"))
            {
                modeList.Add(
                    new PeMode()
                    {
                        Id = ProfiEnergyMode.DriveBusOff,
                        TimeToPause = communicationDtm.ProfiEnergyTimeToPause1(),
                        TimeMinLengthOfStay = communicationDtm.ProfiEnergyTimeMinLengthOfStay1(),
                        TimeToOperate = communicationDtm.ProfiEnergyTimeToOperate1()
                    });
            }

            // BrakeApplied uses the settings numbered 2 and Hibernate those numbered 254, for
            // every firmware version.
            modeList.Add(
                new PeMode()
                {
                    Id = ProfiEnergyMode.BrakeApplied,
                    TimeToPause = communicationDtm.ProfiEnergyTimeToPause2(),
                    TimeMinLengthOfStay = communicationDtm.ProfiEnergyTimeMinLengthOfStay2(),
                    TimeToOperate = communicationDtm.ProfiEnergyTimeToOperate2()
                });

            modeList.Add(
                new PeMode()
                {
                    Id = ProfiEnergyMode.Hibernate,
                    TimeToPause = communicationDtm.ProfiEnergyTimeToPause254(),
                    TimeMinLengthOfStay = communicationDtm.ProfiEnergyTimeMinLengthOfStay254(),
                    TimeToOperate = communicationDtm.ProfiEnergyTimeToOperate254()
                });

            return modeList;
        }

        #region IXmlSerializable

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
            writer.WriteStartElement("PEMode");

            writer.WriteStartAttribute("ID");
            // The cast to long writes the enum's numeric value rather than its name.
            writer.WriteValue((long)this.Id);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("TimeToPause");
            writer.WriteValue(this.TimeToPause);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("TimeMinLengthOfStay");
            writer.WriteValue(this.TimeMinLengthOfStay);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("TimeToOperate");
            writer.WriteValue(this.TimeToOperate);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }
        #endregion


        #endregion


    }
}
