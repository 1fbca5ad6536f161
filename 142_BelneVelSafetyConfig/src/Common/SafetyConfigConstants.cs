/*
 * Collects fixed values shared across the safety configuration. These include user-settings
 * revisions, file names and extensions, bus driver and bus names, GUIDs, vendor and product IDs,
 * CRC settings, timing and size limits, and keys for safety interface combinations. All members
 * are compile-time constants except the GUIDs, which are static readonly fields, and
 * ProfiNetSafetyDeviceGuid, which forwards every read to the bus configuration service's constant.
 */
using System;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// Fixed values of the safety configuration: device description revisions, file names, bus
    /// identifiers and the limits the plausibility checks use.
    /// </summary>
    public static class SafetyConfigConstants
    {
        /// <summary>
        /// The revisions are hexadecimal and each name repeats its hex digits, so DevUserRevB0 is
        /// 0xB0, which is 176. They rise strictly in declaration order, so a revision can be
        /// compared against them with &lt; and &gt;=.
        /// </summary>
        public const uint DevUserRev33 = 0x33;
        public const uint DevUserRev40 = 0x40;
        public const uint DevUserRev60 = 0x60;
        public const uint DevUserRev62 = 0x62;
        public const uint DevUserRev63 = 0x63;
        public const uint DevUserRev64 = 0x64;
        public const uint DevUserRev70 = 0x70;
        public const uint DevUserRev80 = 0x80;
        public const uint DevUserRev90 = 0x90;
        public const uint DevUserRev91 = 0x91;
        public const uint DevUserRevA0 = 0xA0;
        public const uint DevUserRevB0 = 0xB0;
        public const uint DevUserRevB1 = 0xB1;
        public const uint DevUserRevB2 = 0xB2;

        /// <summary>
        /// The file names include their extensions. The two file-type constants carry a leading
        /// dot, matching the form Path.GetExtension returns.
        /// </summary>
        public const string SafetyConfigDataFileName = "SafetyConfigData.xml";
        public const string SafeGridFileName = "SafetyConfig.sg";
        public const string SafetyConfigFiletypeSCG = ".scg";
        public const string SafetyConfigFiletypeXML = ".xml";

        public const string BusDriverNameEtherCat = "ECAT_WRAPPER";
        public const string BusDriverNameEtherNetIp = "EIP";
        public const string BusDriverNameProfinet = "PROFINET";
        public const string SystemBusName = "SYS-X48";
        public const string ControllerBusName = "KCB";
        public const string ExtensionBusName = "LANDALIA Extension Bus (SYS-X44)";

        /// <summary>
        /// Guid cannot be a C# const, so these are static readonly fields, set once before the
        /// class is first used.
        /// </summary>
        public static readonly Guid EtherCatGuid = new Guid("f3d5f96f-bb67-4210-9a8a-0d98b4c426da");
        public static readonly Guid EtherNetIPGuid = new Guid("7A4CAFF3-B89F-4E34-8832-04354DE4B77E");
        public static readonly Guid ProfiNetBusGuid = new Guid("dfc98364-dab8-493b-bb92-23b3f92febcd");
        public static readonly Guid FsoeDeviceGuid = new Guid("87C5C100-D63D-4B7B-8A33-37A9047FA6D2");

        /// <summary>
        /// The same device as SafetyBusconfigConstants.ProfiNetSafetyDeviceGuid of the bus
        /// configuration service, read from there when first needed.
        /// </summary>
        public static Guid ProfiNetSafetyDeviceGuid
        {
            get { return SafetyBusconfigService.Infrastructure.SafetyBusconfigConstants.ProfiNetSafetyDeviceGuid; }
        }

        /// <summary>
        /// The EtherNet/IP, PROFINET and LANDALIA settings entries share one vendor ID; the two
        /// device entries differ only by product ID.
        /// </summary>
        public const uint EtherNetIPDeviceVendorId = 0x60C8;
        public const uint EtherNetIPDeviceProductId = 0x38;
        public const uint EtherNetIPDeviceRevision = 0x0;
        public const uint ProfiNetDeviceVendorId = 0x60C8;
        public const uint ProfiNetDeviceProductId = 0x37;
        public const uint LandaliaSettingsVendorId = 0x60C8;
        public const uint Krc4PrimaryProductCode = 0x70;
        public const ushort FsoeUserDataSize = 8;

        /// <summary>
        /// The width is in bits, so 32 means a four-byte CRC.
        /// </summary>
        public const uint SafeGridCrcBitLength = 32;
        public const string SafeGridCrcParameterId = "DeviceCRC";

        /// <summary>
        /// These limits are doubles, so checks against them compare floating-point values.
        /// </summary>
        public const double InterpolationCycleTimeMilliSeconds = 4.0;
        public const double InterpolationCycleJitterMilliSeconds = 1.0;
        public const double MinimalCartesianSpaceDimension = 10.0;
        public const double MinimalToolSphereradius = 10.0;

        public const int MadaSupportedTrafoAxesCount = 6;
        public const int NoCouplingGroupIndex = 0;
        public const string NotAvailableString = "N/A";

        /// <summary>
        /// Each key string equals its constant's name, so the identifier and the key can only drift
        /// apart if one of them is edited by hand.
        /// </summary>
        public const string NoSafetyCommunicationInterface = "NoSafetyCommunicationInterface";
        public const string SIBExtendedNeedsSIB = "SIBExtendedNeedsSIB";
        public const string SIBAndCIPSafetyNotAllowed = "SIBAndCIPSafetyNotAllowed";
        public const string SIBAndProfisafeNotAllowed = "SIBAndProfisafeNotAllowed";
        public const string SIBAndFSoENotAllowed = "SIBAndFSoENotAllowed";
        public const string ProfisafeAndFSoENotAllowed = "ProfisafeAndFSoENotAllowed";
        public const string CIPSafetyAndFSoENotAllowed = "CIPSafetyAndFSoENotAllowed";
        public const string ProfisafeAndCIPSafetyNotAllowed = "ProfisafeAndCIPSafetyNotAllowed";
    }
}
