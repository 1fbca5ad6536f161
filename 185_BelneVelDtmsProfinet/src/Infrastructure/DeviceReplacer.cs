/*
 * Finds catalog DTMs that could replace a given PROFINET device. Catalog entries that match the
 * vendor ID and product code are initialized, and an entry is kept only when it wraps a
 * GenericProfinetDeviceDtm and ListHelper.ContainsAll accepts the module numbers from its GSDML
 * device access point against the modules in the device's AR module list. The device's own modules
 * skip slot 0. For each of them, a numeric fdt_name is used in preference to moduleIdentNumber.
 * The candidate module numbers are the ModuleItemTarget values of the useable modules that parse
 * as unsigned integers.
 */
namespace BelneVel.Dtms.Profinet.Infrastructure
{
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.Fdt.Container;

    using BelneVel.Dtms.Common.Helpers;
    using BelneVel.Dtms.Common.Xml;
    using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

    public static class DeviceReplacer
    {
        public static IEnumerable<IDtmProxy> GetDevicesToReplaceWith(
            GenericProfinetDeviceDtm deviceToReplace,
            ISyritiaFdtContainer container,
            uint vendorId,
            uint productCode)
        {
            // A missing container or catalog gives an empty list, not null, so callers can
            // enumerate the result without checking it.
            if (container?.DtmCatalog == null)
            {
                return new List<IDtmProxy>();
            }

            var result = new List<IDtmProxy>();
            var modules = GetModulesOfDevice(Extensions.GetAr(deviceToReplace).ModuleList).ToList();

            foreach (var dtmSEntry in container.DtmCatalog.FindDevices(vendorId.ToString(), productCode.ToString()).ToList())
            {
                // Each entry is initialized before EncapsulatedObject is read. Entries whose
                // object is not a GenericProfinetDeviceDtm are then skipped.
                container.EnsureIsInitialized(dtmSEntry);
                var genericProfinetDeviceDtm = dtmSEntry.EncapsulatedObject as GenericProfinetDeviceDtm;

                // The Contains check keeps a proxy from being added twice if FindDevices returns
                // it more than once.
                if ((genericProfinetDeviceDtm != null)
                    && ListHelper.ContainsAll(GetAllModuleIdentNumbersOfDevice(genericProfinetDeviceDtm.GsdmlProxy).ToList(), modules)
                    && !result.Contains(dtmSEntry))
                {
                    result.Add(dtmSEntry);
                }
            }

            return result;
        }

        private static IEnumerable<uint> GetAllModuleIdentNumbersOfDevice(Xml.Gsdml.Interfaces.IGsdmlProxy gsdmlProxy)
        {
            foreach (var module in gsdmlProxy.DeviceAccessPointItem.UseableModules)
            {
                if (uint.TryParse(module.ModuleItemTarget, out uint moduleItemTarget))
                {
                    yield return moduleItemTarget;
                }
            }
        }

        private static IEnumerable<uint> GetModulesOfDevice(IEnumerable<Module> moduleListOfDeviceToReplace)
        {
            foreach (Module module in moduleListOfDeviceToReplace)
            {
                // Slot 0 is left out, so only modules in slot 1 and above take part in the
                // comparison.
                if (module.slotNumber != 0)
                {
                    // For example, an fdt_name of "42" yields 42. A name that does not parse as a
                    // uint falls back to the module's moduleIdentNumber.
                    if (uint.TryParse(module.fdt_name, out uint moduleIdentNumber))
                    {
                        // this is the correct module root ident number
                        yield return moduleIdentNumber;
                    }
                    else
                    {
                        yield return module.moduleIdentNumber;
                    }
                }
            }
        }
    }
}
