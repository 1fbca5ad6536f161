/*
 * Decides whether the partner connections of submodules under a communication DTM use ports that
 * the controller's Ethernet switch option can serve. Firmware below 8.7.1 passes at once.
 * Otherwise the available option comes from the firmware version and the controller option list.
 * Each submodule whose connections point back at this communication DTM is checked port by port.
 * Every failing submodule adds the option it needs, and the highest needed option is reported
 * through its identifier string. All inputs are fixed in the constructor, so repeated calls give
 * the same result unless the DTM tree changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;


namespace BelneVel.Dtms.Base.Topology.Validators
{
    public class PortValidator
    {
        private readonly IDtmProxy communicationDtm;
        private readonly IDomainObjectList<IOptionDescription> controllerOptions;
        private readonly string firmwareVersion;

        public PortValidator(IDtmProxy communicationDtm, string firmwareVersion, IDomainObjectList<IOptionDescription> controllerOptions)
        {
            this.communicationDtm = communicationDtm;
            this.firmwareVersion = firmwareVersion;
            this.controllerOptions = controllerOptions;
        }

        /// <summary>
        /// Returns false with missedOption set to the Dual-Port or Quad-Port identifier, and true
        /// with missedOption null; a null firmware version skips the early exit and runs the full
        /// check.
        /// </summary>
        public bool ValidatePorts(out string missedOption)
        {
            missedOption = null;

            if (CheckIsVersionSmallerThen871(firmwareVersion))
            {
                return true;
            }

            var ethernetSwitchOption = GetEthernetSwitchOption();

            // Seeded with None so that Max() never runs on an empty list, which would throw for a
            // non-nullable enum.
            var requiredOptions = new List<EthernetOptionSwitch> { EthernetOptionSwitch.None };

            // Only children whose encapsulated object implements ISubModulesCheck are inspected;
            // all other children are ignored.
            foreach (var subModulesCheck in communicationDtm.DtmChildren.Select(x => x.EncapsulatedObject).Where(x => x is ISubModulesCheck).Cast<ISubModulesCheck>())
            {
                foreach (var subModules in subModulesCheck.GetDtmSubmodulesBySlotNumberForCheck().Select(x => x.Value))
                {
                    subModules.ForEach((subModule) =>
                        {
                            EthernetOptionSwitch requiredOption;
                            if (!CheckOption(subModule, ethernetSwitchOption, out requiredOption))
                            {
                                requiredOptions.Add(requiredOption);
                            }
                        });
                }
            }

            // Example: one submodule on port-004 with no switch option needs Dual, and another on
            // port-001 with Dual needs Quad; Max gives Quad, so the Quad-Port identifier is
            // reported.
            var maxRequiredOptions = requiredOptions.Max();
            if (maxRequiredOptions > EthernetOptionSwitch.None)
            {
                missedOption = OptionToString(maxRequiredOptions);

                return false;
            }

            return true;
        }

        private bool CheckIsVersion871(string version)
        {
            return version != null && new Version(version) == new Version("8.7.1");
        }

        private bool CheckIsVersionSmallerThen871(string version)
        {
            return version != null && new Version(version) < new Version("8.7.1");
        }

        /// <summary>
        /// Returns false at the first relevant connection whose port is not covered, so each
        /// submodule reports at most one required option; null connections are skipped.
        /// </summary>
        private bool CheckOption(SubModule subModule, EthernetOptionSwitch optionLogic, out EthernetOptionSwitch requiredOption)
        {
            requiredOption = EthernetOptionSwitch.None;

            foreach (var pc in subModule.PartnerConnections)
            {
                var namedDeviceDtm = communicationDtm.EncapsulatedObject as INamedDeviceDtm;
                var displayStationName = namedDeviceDtm?.DisplayStationName;

                if (pc != null)
                {
                    // A connection counts as pointing at this communication DTM when either the
                    // system tag or the display station name matches.
                    if (!(pc.PartnerSystemTag == communicationDtm.SystemTag) &&
                        !(pc.PartnerStationName == displayStationName))
                    {
                        continue;
                    }
                    var partnerPortName = pc.PartnerPortName;
                    EthernetOptionSwitch required;

                    if (!CheckOptionForPortName(partnerPortName, optionLogic, out required))
                    {
                        requiredOption = required;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// port-001 and port-002 need Quad, port-003 always passes, and port-004 needs Dual or
        /// Quad. An unknown or null port name returns false with requiredOption None, which adds
        /// None to the list and so does not fail ValidatePorts.
        /// </summary>
        private bool CheckOptionForPortName(string port, EthernetOptionSwitch optionOptionSwitch, out EthernetOptionSwitch requiredOption)
        {
            requiredOption = EthernetOptionSwitch.None;

            switch (port)
            {
                case Constants.Port1:
                    requiredOption = EthernetOptionSwitch.Quad;
                    return optionOptionSwitch == EthernetOptionSwitch.Quad;
                case Constants.Port2:
                    requiredOption = EthernetOptionSwitch.Quad;
                    return optionOptionSwitch == EthernetOptionSwitch.Quad;
                case Constants.Port3:
                    return true;
                case Constants.Port4:
                    requiredOption = EthernetOptionSwitch.Dual;
                    return optionOptionSwitch == EthernetOptionSwitch.Dual || optionOptionSwitch == EthernetOptionSwitch.Quad;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Quad wins when the firmware is exactly 8.7.1 or when any option matches the Quad-Port
        /// identifier, ignoring case, even if a Dual-Port option is also present; a Dual-Port
        /// option alone gives Dual.
        /// </summary>
        private EthernetOptionSwitch GetEthernetSwitchOption()
        {
            if (CheckIsVersion871(firmwareVersion) ||
                (controllerOptions != null && controllerOptions.Any(x => x.Identifier.Equals(QuadPortIdent, StringComparison.InvariantCultureIgnoreCase))))
            {
                return EthernetOptionSwitch.Quad;
            }
            if (controllerOptions == null || !controllerOptions.Any())
            {
                return EthernetOptionSwitch.None;
            }
            if (controllerOptions.Any(x => x.Identifier.Equals(DualPortIdent, StringComparison.InvariantCultureIgnoreCase)))
            {
                return EthernetOptionSwitch.Dual;
            }
            return EthernetOptionSwitch.None;
        }

        /// <summary>
        /// ValidatePorts only calls this with Dual or Quad, so the None branch returning null is
        /// not reached from there.
        /// </summary>
        private string OptionToString(EthernetOptionSwitch ethernetOptionSwitch)
        {
            switch (ethernetOptionSwitch)
            {
                case EthernetOptionSwitch.None:
                    return null;
                case EthernetOptionSwitch.Dual:
                    return DualPortIdent;
                case EthernetOptionSwitch.Quad:
                    return QuadPortIdent;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ethernetOptionSwitch), ethernetOptionSwitch, null);
            }
        }

        private static readonly string DualPortIdent = "LANDALIA.EthernetSwitch Dual-Port";

        private static readonly string QuadPortIdent = "LANDALIA.EthernetSwitch Quad-Port";
    }
}
