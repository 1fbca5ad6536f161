using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using Pnio = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.Dtms.Profinet
{
    /// <summary>
    /// The device's network settings bound by name on its settings page (DeleteARPCache, DiagnosticAlarmActive) and
    /// set by the fieldbus configuration scripting API (134), and its port submodules with their slot numbers.
    /// </summary>
    public partial class GenericProfinetDeviceDtm
    {
        private bool deleteArpCache;

        private bool diagnosticAlarmActive;

        private bool disableMultipleInterfaceMode;

        /// <summary>
        /// Gets or sets whether the controller deletes its ARP cache entry of the device before connecting it.
        /// </summary>
        [DtmVariable]
        public bool DeleteARPCache
        {
            get { return deleteArpCache; }
            set
            {
                if (deleteArpCache != value)
                {
                    deleteArpCache = value;
                    ParameterChanged.Notify();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the device's diagnosis alarms are shown as messages.
        /// </summary>
        [DtmVariable]
        public bool DiagnosticAlarmActive
        {
            get { return diagnosticAlarmActive; }
            set
            {
                if (diagnosticAlarmActive != value)
                {
                    diagnosticAlarmActive = value;
                    ParameterChanged.Notify();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the topology check of the device uses LLDP V2.2 (the multiple interface mode is off).
        /// </summary>
        [DtmVariable]
        public bool DisableMultipleInterfaceMode
        {
            get { return disableMultipleInterfaceMode; }
            set
            {
                if (disableMultipleInterfaceMode != value)
                {
                    disableMultipleInterfaceMode = value;
                    ParameterChanged.Notify();
                }
            }
        }

        /// <summary>
        /// The port submodules of the device's modules (those whose description item is a port submodule), each with
        /// the slot number of its module.
        /// </summary>
        public IEnumerable<Tuple<ushort, Pnio.SubModule>> GetPortSubmodulesWithModuleNr()
        {
            return GetDtmSubmodulesBySlotNumber<PortSubmoduleItemBase>()
                .SelectMany(slot => slot.Value.Select(submodule => Tuple.Create(slot.Key, submodule)))
                .ToList();
        }

        /// <summary>
        /// Removes the partner connections to the given port of the given partner station.
        /// </summary>
        public void RemovePartnerConnections(string partnerSystemTag, string partnerStationName, string partnerPortName)
        {
            RemovePartnerConnections(p => p.PartnerSystemTag == partnerSystemTag && p.PartnerStationName == partnerStationName && p.PartnerPortName == partnerPortName);
        }
    }
}
