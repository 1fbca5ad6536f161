/*
 * Builds the PROFIBUS part of a handover description from a DTM parameter document. It makes one
 * flat parameter list for the device and one module entry per module of its internal topology.
 * Identifiers are written as "0x" plus at least four uppercase hex digits. Slots and addresses are
 * written as plain decimal. The invariant culture is used throughout, so the text is the same on
 * every machine.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Dtms.Common.Tci.Tpf;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using Module = BelneVel.Dtms.Common.Tci.Tpf.Module;

namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    public static partial class TciExtensions
    {
        /// <summary>
        /// One handover module per module of the device's internal topology, identified by its
        /// module type and slot, with its configuration bytes as hex text.
        /// </summary>
        private static Module[] CreateProfibusModules(DTMParameterRoot parameters)
        {
            // A missing device, topology or channel array gives an empty module array instead of
            // an exception.
            var channels = parameters.DtmDevice?.InternalTopology?.InternalChannel ?? new InternalChannel[0];
            var result = new List<Module>();
            // Channels without a module are skipped. Two channels that point at the same module
            // object each add an entry.
            foreach (var module in channels.Select(c => c.Module).Where(m => m != null))
            {
                var list = new List<Parameter>
                {
                    new Parameter {Name = "IdentNumber", Value = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", module.moduleTypeId)},
                    new Parameter {Name = "Slot", Value = module.slot.ToString(CultureInfo.InvariantCulture)}
                };
                if (module.configurationData != null)
                {
                    // Each byte becomes two uppercase hex digits with no separator, so the bytes
                    // 0x0A and 0xFF give "0AFF". An empty array gives an empty value, while a null
                    // array leaves the parameter out.
                    list.Add(new Parameter {Name = "ConfigurationData", Value = string.Concat(module.configurationData.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)))});
                }
                // Only the parameter list carries data; the module is unselected, unnamed and has
                // no submodules.
                result.Add(new Module
                {
                    IsSelected = false,
                    ModuleReference = null,
                    Name = null,
                    ParameterList = list.ToArray(),
                    SubmoduleList = new Submodule[0],
                });
            }
            return result.ToArray();
        }

        private static Parameter[] CreateProfibusParameters(DTMParameterRoot document)
        {
            var deviceType = document.fdt_DtmDeviceType;
            // Only the first bus information is read; it must exist or this throws.
            var bus = document.DtmDevice.BusInformation[0];
            // The slave address is used when present. Otherwise the master-slave bus address is
            // used, and 0 when neither exists.
            var address = bus.SlaveAddress != null ? bus.SlaveAddress.slaveAddress : bus.MasterSlaveBus?.busAddress ?? 0;
            // The device type information text is passed through as is, without formatting.
            return new[]
            {
                new Parameter {Name = "VendorID", Value = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", deviceType.manufacturerId)},
                new Parameter {Name = "StationAddress", Value = address.ToString(CultureInfo.InvariantCulture)},
                new Parameter {Name = "IdentNumber", Value = string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", deviceType.deviceTypeId)},
                new Parameter {Name = "UsedConfigFile", Value = deviceType.deviceTypeInformation}
            };
        }
    }
}
