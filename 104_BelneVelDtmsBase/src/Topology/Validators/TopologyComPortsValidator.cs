/*
 * For controllers below 8.7.1, or with a null version, checks that every submodule connection to
 * the given station uses only port-001. Version 8.7.1 or newer passes at once. The two Validate
 * overloads differ only in where the devices come from: the proxies of the named devices, or the
 * children of the communication DTM. Both stop at the first failing device. Devices that do not
 * implement ISubModulesCheck pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.Dtms.Base.Topology.Validators
{
    public class TopologyComPortsValidator
    {
        public bool Validate(IEnumerable<INamedDeviceDtm> devices, string stationName, string controllerVersion)
        {
            if (CheckIsVersionAtLeast871(controllerVersion))
            {
                return true;
            }

            foreach (var device in devices.Select(x => x.DtmProxy.EncapsulatedObject))
            {
                if (!CheckForSubModules(stationName, controllerVersion, device))
                {
                    return false;
                }
            }

            return true;
        }

        public bool Validate(IDtmProxy communicationDtm, string stationName, string controllerVersion)
        {
            if (CheckIsVersionAtLeast871(controllerVersion))
            {
                return true;
            }
            foreach (var device in communicationDtm.DtmChildren.Select(x => x.EncapsulatedObject))
            {
                if (!CheckForSubModules(stationName, controllerVersion, device))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks every slot's submodule sequence and fails on the first submodule that has a wrong
        /// port.
        /// </summary>
        private bool CheckForSubModules(string stationName, string controllerVersion, object deviceDtm)
        {
            var subModulesCheck = deviceDtm as ISubModulesCheck;

            if (subModulesCheck == null)
            {
                return true;
            }

            foreach (var subModule in subModulesCheck.GetDtmSubmodulesBySlotNumberForCheck().Select(x => x.Value))
            {
                foreach (var subModul in subModule)
                {
                    if (!CheckPortForSubmodule(subModul, stationName, controllerVersion))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool CheckIsVersionAtLeast871(string controllerVersion)
        {
            return controllerVersion != null && new Version(controllerVersion) >= new Version("8.7.1");
        }

        /// <summary>
        /// Connections to other stations are ignored; a connection to this station on any port
        /// other than port-001 fails.
        /// </summary>
        private bool CheckPortForSubmodule(SubModule subModule, string stationName, string controllerVersion)
        {
            foreach (var pc in subModule.PartnerConnections)
            {
                if (stationName != pc.PartnerStationName)
                {
                    continue;
                }

                if (!CheckIsVersionAtLeast871(controllerVersion) && pc.PartnerPortName != Constants.Port1)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
