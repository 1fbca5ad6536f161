/*
 * Represents one DeviceNet slave by its MAC ID and writes it as a Slave element with a MacId
 * attribute. Two static factories walk the master gateway DTM's DeviceSettings values and pick
 * entries by a flag: one takes the settings with ContinueWithWarning set, the other takes those
 * whose IsActive is false. For example, take settings with MAC IDs 3 (active), 5 (inactive) and 7
 * (inactive, continue-with-warning): CreateIsActive yields 5 and 7, and CreateContinueWithWarning
 * yields 7.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using Syritia.Fdt.Container;
using BelneVel.Dtms.Common.Devicenet;
using BelneVel.Dtms.Common.Interfaces.Devicenet;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Devicenet.EcatDnmGateway1
{
    internal class Slave : IXmlSerializable
    {
        #region .ctors

        /// <summary>
        /// private constructor, external instantiation prohibited
        /// </summary>
        /// <param name="macId">MAC ID</param>
        private Slave(uint macId)
        {
            MacId = macId;
        }

        #endregion .ctors

        #region private members

        internal uint MacId { get; set; }

        #endregion private members

        #region IXmlSerializable interface implementation

        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader) { throw new NotSupportedException(); }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Slave");
            writer.WriteStartAttribute("MacId");
            // WriteValue formats the unsigned number in XML form, so MAC ID 5 becomes MacId="5".
            writer.WriteValue(MacId);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        #endregion IXmlSerializable interface implementation

        internal static List<Slave> CreateContinueWithWarning(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            // This throws InvalidCastException if the proxy does not wrap a DeviceNet master
            // gateway DTM. The result keeps the enumeration order of DeviceSettings.Values and
            // adds one entry per setting, so two settings with the same MAC ID give two elements.
            IEtherCatDevicenetMasterGatewayDtm masterDtm = (IEtherCatDevicenetMasterGatewayDtm)dtmProxy.EncapsulatedObject;
            List<Slave> slaves = new List<Slave>();
            foreach (DevicenetDeviceSetting s in masterDtm.DeviceSettings.Values)
            {
                // add slaves continue-with-warning
                if (s.ContinueWithWarning)
                {
                    slaves.Add(new Slave(s.MacId));
                }
            }
            return slaves;
        }

        internal static List<Slave> CreateIsActive(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            IEtherCatDevicenetMasterGatewayDtm masterDtm = (IEtherCatDevicenetMasterGatewayDtm)dtmProxy.EncapsulatedObject;
            List<Slave> slaves = new List<Slave>();
            foreach (DevicenetDeviceSetting s in masterDtm.DeviceSettings.Values)
            {
                // A setting is added only when its IsActive flag is false; active devices are left
                // out.
                if (!s.IsActive)
                {
                    slaves.Add(new Slave(s.MacId));
                }
            }
            return slaves;
        }
    }
}
