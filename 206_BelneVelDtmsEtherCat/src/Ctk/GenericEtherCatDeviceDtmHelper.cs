/*
 * Reads EtherCAT identity and configuration values of one generic device DTM from its user-defined
 * bus data and its device description. Most getters walk the chain from UserDefinedBus to
 * ecat_EtherCAT to EtherCATDeviceIdentity and return 0 or null when any link is missing. The
 * vendor, product and revision getters dereference DeviceDescription directly, so
 * IsDeviceDescriptionValid has to be checked first.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.Xml;
using EcCore;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    class GenericEtherCatDeviceDtmHelper
    {
        private GenericEtherCatDeviceDtm dtm;

        public GenericEtherCatDeviceDtmHelper(GenericEtherCatDeviceDtm dtm)
        {
            this.dtm = dtm;
        }

        internal uint GetAddress()
        {
            if (dtm.UserDefinedBus == null
                || dtm.UserDefinedBus.ecat_EtherCAT == null
                || dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity == null)
                return 0;

            uint address;
            // Accepts decimal text only: "1001" gives 1001, while "0x3E9" or "-1" give 0, the same
            // as a missing identity.
            if (!uint.TryParse(dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity.fdt_busAddress, out address))
                return 0;

            return address;
        }

        internal EcCommunicationDtm FindCommunicationDtm()
        {
            // A DTM outside a container falls back to the communication DTM that EcCtk last
            // recorded. Inside a container, a parent that is not an EtherCatCommunicationDtm gives
            // null.
            if (dtm.Container == null)
                return EcCtk.Instance.LastCommDtm;

            EtherCatCommunicationDtm commDtm = dtm.ParentDtm as EtherCatCommunicationDtm;
            if (commDtm != null)
                return commDtm.EcCommDtm;

            return null;
        }

        internal ushort? GetHcIdentificationValue()
        {
            if (dtm.UserDefinedBus == null
                || dtm.UserDefinedBus.ecat_EtherCAT == null
                || dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity == null)
                return null;

            // Counts the alias only for a disconnectable device, and IsHeadOfHcGroup depends on
            // this null.
            if (!dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity.disconnectable)
                return null;

            return dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity.alias;
        }

        internal string GetName()
        {
            // Falls back from the display name to the description name, then to ToString.
            if (!string.IsNullOrEmpty(dtm.DisplayName))
                return dtm.DisplayName;

            if (dtm.DeviceDescription != null && !string.IsNullOrEmpty(dtm.DeviceDescription.Name))
                return dtm.DeviceDescription.Name;

            return dtm.ToString();
        }

        internal Pdo[] GetPdosFromUserDefinedBus()
        {
            // Returns null when there is no EtherCAT section. With a section but no lists, the
            // result is an empty array. Rx entries come before Tx entries.
            if (dtm.UserDefinedBus == null || dtm.UserDefinedBus.ecat_EtherCAT == null)
                return null;

            List<Pdo> list = new List<Pdo>();

            if (dtm.UserDefinedBus.ecat_EtherCAT.RxPdoList != null)
                list.AddRange(dtm.UserDefinedBus.ecat_EtherCAT.RxPdoList);

            if (dtm.UserDefinedBus.ecat_EtherCAT.TxPdoList != null)
                list.AddRange(dtm.UserDefinedBus.ecat_EtherCAT.TxPdoList);

            return list.ToArray();
        }

        internal string GetPreviousPortName()
        {
            if (dtm.UserDefinedBus == null
                || dtm.UserDefinedBus.ecat_EtherCAT == null
                || dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity == null)
                return null;

            PreviousPort port = dtm.UserDefinedBus.ecat_EtherCAT.EtherCATDeviceIdentity.PreviousPort;
            if (port == null)
                return null;

            // Only ports B, C and D map to a short name; any other value gives null.
            if (port.port == BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.port.B)
                return EcEniEngine.EcEniSlave.SlavePort.GetPortShortName(EcEniEngine.EcEniSlave.SlavePort.PortName.B);

            if (port.port == BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.port.C)
                return EcEniEngine.EcEniSlave.SlavePort.GetPortShortName(EcEniEngine.EcEniSlave.SlavePort.PortName.C);

            if (port.port == BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.port.D)
                return EcEniEngine.EcEniSlave.SlavePort.GetPortShortName(EcEniEngine.EcEniSlave.SlavePort.PortName.D);

            return null;
        }

        internal uint GetProductCode()
        {
            // The product code is stored as the description's DeviceTypeId, and the revision as
            // its SubDeviceTypeId.
            return dtm.DeviceDescription.DeviceTypeId;
        }

        internal uint GetRevisionNo()
        {
            return dtm.DeviceDescription.SubDeviceTypeId;
        }

        internal string GetSystemTag()
        {
            return dtm.SystemTag;
        }

        internal uint GetVendorId()
        {
            return dtm.DeviceDescription.ManufacturerId;
        }

        internal bool IsDeviceDescriptionValid()
        {
            return dtm.DeviceDescription != null;
        }

        internal bool IsHeadOfHcGroup()
        {
            return GetHcIdentificationValue() != null;
        }
    }
}
