namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver6
{
    using Syritia.Fdt.Container;
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// One PROFIenergy mode with its three timing values, taken from the communication DTM.
    /// </summary>
    internal class PeMode : IXmlSerializable
    {
        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader) => throw new NotSupportedException();

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("PEMode");

            // Write out the ID attribute
            writer.WriteStartAttribute("ID");
            // The enum is written as its numeric value, so DriveBusOff gives 1 and Hibernate gives
            // 254.
            writer.WriteValue(((uint)Id));
            writer.WriteEndAttribute();

            // Write out the TimeToPause attribute
            writer.WriteStartAttribute("TimeToPause");
            writer.WriteValue(TimeToPause);
            writer.WriteEndAttribute();

            // Write out the TimeMinLengthOfStay attribute
            writer.WriteStartAttribute("TimeMinLengthOfStay");
            writer.WriteValue(TimeMinLengthOfStay);
            writer.WriteEndAttribute();

            // Write out the TimeToOperate attribute
            writer.WriteStartAttribute("TimeToOperate");
            writer.WriteValue(TimeToOperate);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }

        internal PnioDriver8.ProfiEnergyMode Id { get; set; }

        /// <summary>
        /// Gets or sets the length of time the peripheral device must remain in PROFIenergy mode.
        /// </summary>
        internal uint TimeMinLengthOfStay { get; set; }

        /// <summary>
        /// Gets or sets the length of time required to switch the peripheral device from PROFIenergy mode back to normal operation.
        /// </summary>
        internal uint TimeToOperate { get; set; }

        /// <summary>
        /// Gets or sets the length of time required to put the peripheral device into PROFIenergy mode.
        /// </summary>
        internal uint TimeToPause { get; set; }

        /// <summary>
        /// Always returns both modes in this order, DriveBusOff then Hibernate. The 1 and 254
        /// suffixes of the getters match the mode numbers.
        /// </summary>
        internal static List<PeMode> Create(IDtmProxy communicationDtm)
        {
            return new List<PeMode>()
            {
                new PeMode()
                {
                    Id = PnioDriver8.ProfiEnergyMode.DriveBusOff,
                    TimeToPause = Extension.ProfiEnergyTimeToPause1(communicationDtm),
                    TimeMinLengthOfStay = Extension.ProfiEnergyTimeMinLengthOfStay1(communicationDtm),
                    TimeToOperate = Extension.ProfiEnergyTimeToOperate1(communicationDtm)
                },
                new PeMode()
                {
                    Id = PnioDriver8.ProfiEnergyMode.Hibernate,
                    TimeToPause = Extension.ProfiEnergyTimeToPause254(communicationDtm),
                    TimeMinLengthOfStay = Extension.ProfiEnergyTimeMinLengthOfStay254(communicationDtm),
                    TimeToOperate = Extension.ProfiEnergyTimeToOperate254(communicationDtm)
                }
            };
        }
    }
}
