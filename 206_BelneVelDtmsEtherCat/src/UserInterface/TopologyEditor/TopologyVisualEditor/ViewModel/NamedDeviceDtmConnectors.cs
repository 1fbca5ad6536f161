using System.Collections.Generic;
using System.Linq;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.EtherCat.Ctk;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port;

namespace BelneVel.Dtms.EtherCat
{
    /// <summary>
    /// The ports and fresh parameters of a device DTM shown in the EtherCAT topology editor.
    /// </summary>
    internal static class NamedDeviceDtmConnectors
    {
        /// <summary>
        /// The ports (name and label) of the device: an EtherCAT device DTM's slave ports as its
        /// ESI gives them; for other devices, or before the slave is known, the ports its physics
        /// string gives; null when it has neither.
        /// </summary>
        internal static IList<EcCtk.SlaveDataPort> GetConnectors(this INamedDeviceDtm device)
        {
            var ecatDtm = device as GenericEtherCatDeviceDtm;
            var slaveData = ecatDtm?.EcDeviceDtm?.GetDataOfSlaveByDtm();
            if (slaveData?.Ports != null && slaveData.Ports.Length > 0)
            {
                return slaveData.Ports.ToList();
            }

            var physics = device?.GetEtherCatParameters()?.EtherCATDeviceIdentity?.physics;
            return string.IsNullOrEmpty(physics) ? null : PortUtil.GetPortsFromPhysics(physics);
        }

        /// <summary>
        /// The device's parameters read now (an EtherCAT device DTM reads them without raising a
        /// parameter change).
        /// </summary>
        internal static DTMParameterRoot GetParametersSync(this INamedDeviceDtm device)
        {
            var dtm = device as IDtm;
            return dtm != null ? GenericEtherCatDeviceDtm.GetParametersSync(dtm) : device?.Parameters;
        }
    }
}
