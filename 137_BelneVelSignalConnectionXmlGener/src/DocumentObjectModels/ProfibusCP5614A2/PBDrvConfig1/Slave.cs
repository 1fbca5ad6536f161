/*
 * Represents one Profibus slave device under the master gateway and writes it as a Slave element
 * with number, active-flag and name attributes, followed by its Swap children. Create walks the
 * communication DTM's child DTMs and builds one Slave per child, in enumeration order. Each
 * constructor reads the swaps from the child's own signals. It takes the number, name and active
 * flag from the master gateway's DeviceSettings entry, keyed by the child's SystemTag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.SignalConnection.Common;
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.Dtms.Common.Profibus;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.ProfibusCP5614A2.PBDrvConfig1
{
    internal class Slave : IXmlSerializable
    {
        #region .ctors

        /// <summary>
        /// private constructor, external instantiation prohibited
        /// </summary>
        /// <param name="communicationDtm">Profibus Master Gateway Dtm</param>
        /// <param name="deviceDtm">fieldbus device Dtm</param>
        private Slave(IXmlGenerationContext context, IDtmProxy communicationDtm, IDtmProxy deviceDtm)
        {
            Swaps = Swap.Create(context, deviceDtm);

            // This throws InvalidCastException if the communication DTM does not wrap a Profibus
            // master gateway DTM. A bus without children never reaches this cast, because Create
            // only constructs a Slave per child.
            IEtherCatProfibusMasterGatewayDtm dtm = (IEtherCatProfibusMasterGatewayDtm)communicationDtm.EncapsulatedObject;
            ProfibusDeviceSetting deviceSetting = dtm.DeviceSettings[deviceDtm.SystemTag];
            SlaveNumber = deviceSetting.DeviceId;

            SlaveName = deviceSetting.DeviceName;
            // If the configured name is empty or missing, the device type name from the child
            // DTM's FDT parameters is used instead, after the shared helper removes invalid
            // characters.
            if (string.IsNullOrEmpty(SlaveName))
            {
                IDtm slaveDtm = (IDtm)deviceDtm.EncapsulatedObject;
                var slaveParameters = FdtHelper.GetParameters(slaveDtm);
                SlaveName = BelneVel.Dtms.Common.Extensions.DeviceNetProfibusDeviceNameRemoveInvalidChars(slaveParameters.fdt_DtmDeviceType.VersionInformation.name);
            }
            IsActive = deviceSetting.IsActive;
        }

        #endregion .ctors

        #region private members

        internal bool IsActive { get; set; }

        internal string SlaveName { get; set; }

        internal uint SlaveNumber { get; set; }

        internal List<Swap> Swaps { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Slave");
            // XML names are case-sensitive, so the output spells these attributes Slavenumber,
            // IsActive and Slavename, even though the properties use different casing.
            writer.WriteStartAttribute("Slavenumber");
            writer.WriteValue(SlaveNumber);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("IsActive");
            writer.WriteValue(IsActive);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("Slavename");
            writer.WriteValue(SlaveName);
            writer.WriteEndAttribute();
            
            if (Swaps != null)
            {
                foreach (Swap swap in Swaps)
                {
                    swap.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation

        internal static List<Slave> Create(IXmlGenerationContext context, IDtmProxy communicationDtm)
        {
            List<Slave> slaves = new List<Slave>();
            foreach (IDtmProxy d in communicationDtm.DtmChildren)
            {
                // A communication DTM with no children gives an empty list, and so an empty
                // SlaveList element.
                slaves.Add(new Slave(context, communicationDtm, d));
            }
            return slaves;
        }
    }
}
