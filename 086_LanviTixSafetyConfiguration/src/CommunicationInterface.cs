/*
 * Turns a safety communication interface key from the model into a display name. The constructor
 * runs the key through a fixed switch once and stores only the resulting resource text, so the
 * original key is not kept. Being a readonly struct, the name cannot change after construction.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;
using LanviTix.SafetyConfiguration.Properties;

namespace LanviTix.SafetyConfiguration
{
    internal readonly struct CommunicationInterface : ISafetyCommunicationInterface
    {
        /// <summary>
        /// The name is looked up once, here, so reading Name never repeats the lookup.
        /// </summary>
        public CommunicationInterface(string modelSafetyInterfaceKey)
        {
            Name = GetInterfaceName(modelSafetyInterfaceKey);
        }

        public string Name { get; }

        private static string GetInterfaceName(string modelSafetyInterfaceKey)
        {
            // Keys are matched as exact, case-sensitive strings. Any key not listed, including
            // null, falls to the unknown text instead of throwing. "X11Interface" maps to the
            // CommunicationInterfaceSionCibSr resource.
            switch (modelSafetyInterfaceKey)
            {
                case "FSoEInterface":
                    return Resources.CommunicationInterfaceFsoe;
                case "PROFIsafeInterface":
                    return Resources.CommunicationInterfaceProfiSafe;
                case "CIPSafetyInterface":
                    return Resources.CommunicationInterfaceCip;
                case "SIBExtendedInterface":
                    return Resources.CommunicationInterfaceSionSibExt;
                case "SIBInterface":
                    return Resources.CommunicationInterfaceSionSibStd;
                case "IFBSafeExtInterface":
                    return Resources.CommunicationInterfaceIfbSafeExt;
                case "IFBSafeInterface":
                    return Resources.CommunicationInterfaceIfbSafe;
                case "IFBStdInterface":
                    return Resources.CommunicationInterfaceIfbStd;
                case "X11Interface":
                    return Resources.CommunicationInterfaceSionCibSr;
                default:
                    return Resources.CommunicationInterfaceUnknown;
            }
        }
    }
}
