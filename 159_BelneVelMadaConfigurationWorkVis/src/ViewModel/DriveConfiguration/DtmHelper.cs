using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
    /// <summary>
    /// Reads the bus topology that the device DTMs keep in the properties of the fieldbus nodes.
    /// </summary>
    internal static class DtmHelper
    {
        /// <summary>
        /// The bus a port of a device is on: its "Physic" property is 'K' for the EBus, any other
        /// value for EtherCAT; a port without it is unknown.
        /// </summary>
        public static FieldBusType GetBusTypeOfPort(string port, IPropertiesNode propertiesRoot)
        {
            var physic = port == null ? null : propertiesRoot?.GetProperty(port + @"\Physic");
            if (physic?.Value == null)
            {
                return FieldBusType.Unknown;
            }

            return Convert.ToChar(physic.Value) == 'K' ? FieldBusType.Ebus : FieldBusType.EtherCat;
        }

        /// <summary>
        /// The node that a device's "ParentGuid" names: the node whose system tag equals it, case
        /// ignored; the first one if several share it, null if none does.
        /// </summary>
        public static IFieldBusNode FindFieldBusNode(string guid, IEnumerable<IFieldBusNode> fieldBusNodes)
        {
            if (string.IsNullOrEmpty(guid) || fieldBusNodes == null)
            {
                return null;
            }

            return fieldBusNodes.FirstOrDefault(node => string.Equals(node.SystemTag, guid, StringComparison.OrdinalIgnoreCase));
        }
    }
}
