/*
 * Models the device side of the driver-8 document, used when the communication DTM itself acts as
 * a PROFINET device. The constructor copies the slave bus timing and four status bits from the
 * DTM, each with an enable flag, an invert flag and a zero-based offset, plus the nested-alarm
 * flag. Depending on the firmware version, it keeps the PROFINET version, adds a ProfiEnergy block
 * when enabled, and, for newer firmware with a recent PROFINET option, computes byte swaps that
 * include the Profisafe data. WriteXml emits all of this as a DeviceInstance element with
 * attributes, followed by the optional child elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BelneVel.SignalConnection.Common;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Common.Enums;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2;
using Syritia.Fdt.Container;
using Jigfdt.Fdt100;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver8
{

    internal class DeviceInstance : DeviceBase, IXmlSerializable
    {
        #region Const 

        /// <summary>
        /// Options whose identifier starts with this text, compared case-insensitively through
        /// ToLower, count as the PROFINET option.
        /// </summary>
        private const string ProfinetOptionPackageNameFilter = "LANDALIA.PROFINET";
        #endregion
        #region Constructors

        internal DeviceInstance(IDtmProxy communicationDtm, IXmlGenerationContext context)
            : base(communicationDtm)
        {
            this.InstanceName = "PNIO-DEV";
            this.BusCycleTime = communicationDtm.SlaveBusCycleTime();
            this.BusTimeout = communicationDtm.SlaveBusTimeout();

            this.EnableBusErrorBit = communicationDtm.EnableBusErrorBit();
            this.InvertBusErrorBit = communicationDtm.InvertBusErrorBit();
            // The DTM index is one-based and the written offset zero-based, so index 1 gives
            // offset 0. In an unchecked context an index of 0 wraps to 65535 through the ushort
            // cast. The same holds for the three offsets below.
            this.BusErrorBitOffset = (ushort)(communicationDtm.IndexBusError() - 1);

            this.EnableMaintenanceRequestBit = communicationDtm.EnableMaintenanceRequestBit();
            this.InvertMaintenanceRequestBit = communicationDtm.InvertMaintenanceRequestBit();
            this.MaintenanceRequestBitOffset = (ushort)(communicationDtm.IndexMaintenanceRequest() - 1);

            this.EnableMaintenanceDemandBit = communicationDtm.EnableMaintenanceDemandBit();
            this.InvertMaintenanceDemandBit = communicationDtm.InvertMaintenanceDemandBit();
            this.MaintenanceDemandBitOffset = (ushort)(communicationDtm.IndexMaintenanceDemand() - 1);

            this.EnableDiagnosticAlarmBit = communicationDtm.EnableDiagnosticAlarmBit();
            this.InvertDiagnosticAlarmBit = communicationDtm.InvertDiagnosticAlarmBit();
            this.DiagnosticAlarmBitOffset = (ushort)(communicationDtm.IndexDiagnosticAlram() - 1);

            this.NestedAlarmActive = communicationDtm.NestedAlarmActive();
            var fwVersion = communicationDtm.FirmwareVersion();
            // ProfinetVersion is kept only for a blank firmware string or one below 8.5.0.
            // System.Version treats missing parts as lower, so "8.5" counts as below "8.5.0" and
            // keeps it, while "8.5.0" leaves it null. A malformed string throws here.
            if (fwVersion.IsNullOrWhiteSpace() || new System.Version(fwVersion) < new System.Version("8.5.0"))
            {
                this.ProfinetVersion = communicationDtm.ProfinetVersion();
            }

            // ProfiEnergy stays null when disabled, and WriteXml then writes no ProfiEnergy
            // element.
            if (communicationDtm.EnableProfiEnergy())
            {
                this.ProfiEnergy = new ProfiEnergy(communicationDtm);
            }

            // Swaps stay null unless both version checks pass, so older setups write no swap
            // elements.
            if (IsKss87OrHigherAndPn6OrHigher(communicationDtm, context))
            {
                Swaps = CreateProfisafeDependingSwapping(communicationDtm, context);
            }
        }

        #endregion

        #region Properties

        internal uint BusCycleTime { get; set; }

        internal ushort BusErrorBitOffset { get; set; }

        internal uint BusTimeout { get; set; }

        internal ushort DiagnosticAlarmBitOffset { get; set; }

        internal bool EnableBusErrorBit { get; set; }

        internal bool EnableDiagnosticAlarmBit { get; set; }

        internal bool EnableMaintenanceDemandBit { get; set; }

        internal bool EnableMaintenanceRequestBit { get; set; }

        internal string InstanceName { get; set; }

        internal bool InvertBusErrorBit { get; set; }

        internal bool InvertDiagnosticAlarmBit { get; set; }

        internal bool InvertMaintenanceDemandBit { get; set; }

        internal bool InvertMaintenanceRequestBit { get; set; }

        internal ushort MaintenanceDemandBitOffset { get; set; }

        internal ushort MaintenanceRequestBitOffset { get; set; }

        internal bool NestedAlarmActive { get; set; }

        internal ProfiEnergy ProfiEnergy { get; set; }
        /// <summary>
        /// Null means the ProfinetVersion attribute is omitted from the output.
        /// </summary>
        internal string ProfinetVersion { set; get; }
        internal IEnumerable<Swap> Swaps { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the highest MinVersion among matching options. With no DeviceController it
        /// returns null, and with no matching option, Max over an empty sequence of a reference
        /// type also returns null.
        /// </summary>
        private static System.Version GetProfinetOptionVersion(IXmlGenerationContext context)
        {
            var deviceController = context.DeviceController;
            var options = deviceController?.Options.Where(x => x.Identifier.ToLower().StartsWith(ProfinetOptionPackageNameFilter.ToLower()));
            return options?.Max(x => x.MinVersion);
        }

        /// <summary>
        /// A blank firmware string gives false without parsing. A null option version fails the
        /// &gt;= 6.0.0 test, so a missing PROFINET option also gives false. For example, firmware
        /// 8.7.0 with option 6.0.0 gives true, while firmware 8.6.5 gives false whatever the
        /// option.
        /// </summary>
        private static bool IsKss87OrHigherAndPn6OrHigher(IDtmProxy communicationDtm, IXmlGenerationContext context)
        {
            if (communicationDtm.FirmwareVersion().IsNullOrWhiteSpace())
            {
                return false;
            }

            var kss = new System.Version(communicationDtm.FirmwareVersion());
            var profinetOption = GetProfinetOptionVersion(context);

            return kss >= new System.Version("8.7.0") && profinetOption >= new System.Version("6.0.0");
        }
        /// <summary>
        /// True for the IO_2_1 and IO_1_2 ProfiSafeMode values, and false for every other mode.
        /// </summary>
        private static bool IsNewMapping(IDtmProxy communicationDtm)
        {
            return communicationDtm.ProfiSaveModus() ==ProfiSafeMode.IO_2_1 || communicationDtm.ProfiSaveModus() == ProfiSafeMode.IO_1_2;
        }
        /// <summary>
        /// The value named profisafeDataSizeMultiplier is added to InputDataLength. With
        /// InputDataLength 64, the length passed to Swap.Create is 66, or 67 under IO_2_1 or
        /// IO_1_2.
        /// </summary>
        private IEnumerable<Swap> CreateProfisafeDependingSwapping(IDtmProxy communicationDtm,
            IXmlGenerationContext context)
        {
            var profisafeDataSizeMultiplier = 2;
            if (IsNewMapping(communicationDtm))
            {
                profisafeDataSizeMultiplier = 3;
            }

            return Swap.Create(context, communicationDtm, (int)this.InputDataLength + profisafeDataSizeMultiplier, 0);
        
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

        /// <summary>
        /// Attributes are written first in a fixed order, then the optional ProfiEnergy element,
        /// then any swap elements, because XmlWriter does not allow attributes after child content.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DeviceInstance");
            writer.WriteStartAttribute("Name");
            writer.WriteValue(this.InstanceName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("busCycleTime");
            writer.WriteValue(this.BusCycleTime);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("busTimeout");
            writer.WriteValue(this.BusTimeout);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("DiagnosticAlarmActive");
            writer.WriteValue(this.DiagnosticAlarmActive);
            writer.WriteEndAttribute();
            // This attribute appears only when the constructor kept the version for older
            // firmware.
            if (this.ProfinetVersion != null)
            {
                writer.WriteStartAttribute("ProfinetVersion");
                writer.WriteValue(this.ProfinetVersion);
                writer.WriteEndAttribute();
            }
            writer.WriteStartAttribute("EnableBusErrorBit");
            writer.WriteValue(this.EnableBusErrorBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InvertBusErrorBit");
            writer.WriteValue(this.InvertBusErrorBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("BusErrorBitOffset");
            writer.WriteValue(this.BusErrorBitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("EnableMaintenanceRequestBit");
            writer.WriteValue(this.EnableMaintenanceRequestBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InvertMaintenanceRequestBit");
            writer.WriteValue(this.InvertMaintenanceRequestBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("MaintenanceRequestBitOffset");
            writer.WriteValue(this.MaintenanceRequestBitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("EnableMaintenanceDemandBit");
            writer.WriteValue(this.EnableMaintenanceDemandBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InvertMaintenanceDemandBit");
            writer.WriteValue(this.InvertMaintenanceDemandBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("MaintenanceDemandBitOffset");
            writer.WriteValue(this.MaintenanceDemandBitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("EnableDiagnosticAlarmBit");
            writer.WriteValue(this.EnableDiagnosticAlarmBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("InvertDiagnosticAlarmBit");
            writer.WriteValue(this.InvertDiagnosticAlarmBit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("DiagnosticAlarmBitOffset");
            writer.WriteValue(this.DiagnosticAlarmBitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("NestedAlarmActive");
            writer.WriteValue(this.NestedAlarmActive);
            writer.WriteEndAttribute();

            this.ProfiEnergy?.WriteXml(writer);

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
        #endregion
    }
}
