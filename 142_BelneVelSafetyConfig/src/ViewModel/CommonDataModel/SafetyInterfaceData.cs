/*
 * Picks one safety interface key string from the communication devices that the communication
 * interface reports for the injected device controller. The key is recomputed on every read of
 * SafetyInterfaceKey, with flag checks in a fixed priority order. The first match wins: FSoE,
 * PROFIsafe, CIP Safety, then the SIB group, then the IFB group (both via static helpers), then
 * SionCIBSr, else "UnknownInterface". The class holds no state beyond its two dependencies.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.CommonDataModel
{
    public class SafetyInterfaceData : ISafetyInterfaceData
    {
        private readonly IDeviceController deviceController;
        private readonly ICommunicationInterface communicationInterface;

        #region Constructors

        public SafetyInterfaceData(IDeviceController deviceController, ICommunicationInterface communicationInterface)
        {
            // Both dependencies are checked here so that a missing one fails at construction
            // rather than on the first read of SafetyInterfaceKey.
            this.deviceController = deviceController ?? throw new ArgumentNullException(nameof(deviceController));
            this.communicationInterface = communicationInterface ?? throw new ArgumentNullException(nameof(communicationInterface));
        }

        #endregion

        #region ISafetyInterfaceData

        public string SafetyInterfaceKey
        {
            get
            {
                // The result is a flags value, so several devices can be set at once, and the
                // order of the checks below decides the key; with both FSoE and ProfiSafe set, the
                // result is "FSoEInterface".
                var deviceCombi = communicationInterface.GetCommunicationDevices(deviceController);

                if (deviceCombi.HasFlag(CommunicationDevices.FSoE))
                {
                    return "FSoEInterface";
                }

                if (deviceCombi.HasFlag(CommunicationDevices.ProfiSafe))
                {
                    return "PROFIsafeInterface";
                }
                
                if (deviceCombi.HasFlag(CommunicationDevices.CIPSafety))
                {
                    return "CIPSafetyInterface";
                }

                // SIB is checked before IFB, so a combination holding SionSIBStd and IFBStd yields
                // "SIBInterface".
                string customizedSibInterface;
                if (TryGetSibInterfaceKey(deviceCombi, out customizedSibInterface))
                {
                    return customizedSibInterface;
                }
                
                string customizedIfbInterface;
                if (TryGetIfbInterfaceKey(deviceCombi, out customizedIfbInterface))
                {
                    return customizedIfbInterface;
                }
                
                // Reached only when none of the earlier safety, SIB or IFB flags matched.
                if (deviceCombi.HasFlag(CommunicationDevices.SionCIBSr))
                {
                    return "X11Interface";
                }

                return "UnknownInterface";
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// The extended variant wins over the safe variant, which wins over the standard one; Sion
        /// and non-Sion flags of the same variant map to one key.
        /// </summary>
        private static bool TryGetIfbInterfaceKey(CommunicationDevices deviceCombi, out string safetyInterfaceKey)
        {
            if (deviceCombi.HasFlag(CommunicationDevices.IFBSafeExt) || deviceCombi.HasFlag(CommunicationDevices.SionIFBSafeExt))
            {
                safetyInterfaceKey = "IFBSafeExtInterface";
                return true;
            }
            if (deviceCombi.HasFlag(CommunicationDevices.IFBSafe) || deviceCombi.HasFlag(CommunicationDevices.SionIFBSafe))
            {
                safetyInterfaceKey = "IFBSafeInterface";
                return true;
            }
            if (deviceCombi.HasFlag(CommunicationDevices.IFBStd))
            {
                safetyInterfaceKey = "IFBStdInterface";
                return true;
            }

            // On a miss the out value is an empty string, and the caller uses only the return
            // value.
            safetyInterfaceKey = string.Empty;
            return false;
        }

        /// <summary>
        /// SionSIBExt takes precedence, so a combination holding both SIB flags yields
        /// "SIBExtendedInterface".
        /// </summary>
        private static bool TryGetSibInterfaceKey(CommunicationDevices deviceCombi, out string safetyInterfaceKey)
        {
            if (deviceCombi.HasFlag(CommunicationDevices.SionSIBExt))
            {
                safetyInterfaceKey = "SIBExtendedInterface";
                return true;
            }
            if (deviceCombi.HasFlag(CommunicationDevices.SionSIBStd))
            {
                safetyInterfaceKey = "SIBInterface";
                return true;
            }

            safetyInterfaceKey = string.Empty;
            return false;
        }

        #endregion
    }
}
