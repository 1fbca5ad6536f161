/*
 * Models one controller-side device of the driver-8 document, built from a child device DTM. The
 * base class supplies the name, data lengths and diagnostic flag. This constructor adds the active
 * flag, the ArId variable as ARUserID, the ARP-cache setting, and the byte swaps computed by
 * Swap.Create from the input data length. WriteXml emits a Device element with these values as
 * attributes, followed by one child per swap.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Enums;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver8
{
    /// <summary>
    /// represents the PnioDriver8 Device configuration
    /// </summary>
    internal class Device : DeviceBase, IXmlSerializable
    {
        /// <summary>
        /// base(deviceDtm) runs first, so InputDataLength is already set when the swaps are created
        /// below.
        /// </summary>
        internal Device(IDtmProxy deviceDtm, IXmlGenerationContext context) : base(deviceDtm)
        {
            this.IsActive = deviceDtm.IsActive();
            // The unboxing cast needs GetVariable to return a boxed ushort, and the DTM must be an
            // IProjectNode wrapping an IDtm, or the casts throw. PnioDriverRoot checks this value
            // for duplicates across devices.
            this.ArUserId = (ushort)((IDtm)((IProjectNode)deviceDtm).EncapsulatedObject).GetVariable("ArId", typeof(ushort));
            this.DeleteARPCache = deviceDtm.DeleteARPCache();
            
            //Swapping
            this.Swaps = Swap.Create(context, deviceDtm, (int)this.InputDataLength, 0);
        }

        #region Properties

        internal uint ArUserId { get; set; }

        internal bool IsActive { get; set; }
        internal bool DeleteARPCache { get; set; }
        internal List<Swap> Swaps { get; set; }
        #endregion

        #region Methods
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
            writer.WriteStartElement("Device");

            writer.WriteStartAttribute("Name");
            writer.WriteValue(this.DeviceName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("ARUserID");
            writer.WriteValue(this.ArUserId);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InputDataLength");
            writer.WriteValue(this.InputDataLength);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("OutputDataLength");
            writer.WriteValue(this.OutputDataLength);

            writer.WriteStartAttribute("DiagnosticAlarmActive");
            writer.WriteValue(this.DiagnosticAlarmActive);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("IsActive");
            writer.WriteValue(this.IsActive);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("DeleteARPCache");
            writer.WriteValue(this.DeleteARPCache);
            writer.WriteEndAttribute();

            // Swaps are child elements, so they are written after all attributes. A null list
            // writes none.
            if (this.Swaps != null)
            {
                foreach (var swap in this.Swaps)
                {
                    swap.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }
        #endregion
    }
}
