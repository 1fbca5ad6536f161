/*
 * Shared names, identifiers and file names for the safety bus configuration. The bus driver names
 * are compared with the BusDriver attribute to derive driver ids. The three description file names
 * are chosen by firmware version, and the schema name locates the embedded XSD.
 */
namespace BelneVel.SafetyBusconfigService.Infrastructure
{
    using System;

    /// <summary>
    /// Defines some common constants related to safety busconfig
    /// </summary>
    public static class SafetyBusconfigConstants
    {
        #region Constants

        /// <summary>
        /// These driver names must match the BusDriver attribute text exactly; GetBusDriverId
        /// compares them case-sensitively and maps them to ids 0 to 5.
        /// </summary>
        public static readonly string BusDriverNameEtherCat = "ECAT_WRAPPER";

        public static readonly string BusDriverNameEtherNetIp = "EIP";

        public static readonly string BusDriverNameGeneric = "GENERIC";

        public static readonly string BusDriverNameKcp = "KCP";

        public static readonly string BusDriverNameProfinet = "PROFINET";

        public static readonly string BusDriverNameVio = "VIO";

        public static readonly Guid EtherCatGuid = new Guid("f3d5f96f-bb67-4210-9a8a-0d98b4c426da");

        public static readonly uint EtherNetIPDeviceProductId = 0x38;

        public static readonly uint EtherNetIPDeviceRevision = 0x0;

        public static readonly uint EtherNetIPDeviceVendorId = 0x60C8;

        public static readonly Guid EtherNetIPGuid = new Guid("7A4CAFF3-B89F-4E34-8832-04354DE4B77E");

        public static readonly string ExtensionBusName = "LANDALIA Extension Bus (SYS-X44)";

        public static readonly Guid FsoeDeviceGuid = new Guid("87C5C100-D63D-4B7B-8A33-37A9047FA6D2");

        public static readonly ushort FsoeUserDataSize = 8;

        public static readonly uint Krc4PrimaryProductCode = 0x70;

        public static readonly Guid ProfiNetBusGuid = new Guid("dfc98364-dab8-493b-bb92-23b3f92febcd");

        public static readonly uint ProfiNetDeviceProductId = 0x37;

        public static readonly uint ProfiNetDeviceRevisionFrom85 = 0x1;

        public static readonly uint ProfiNetDeviceRevisionFrom86 = 0x2;

        public static readonly uint ProfiNetDeviceRevisionLower85 = 0x0;

        public static readonly uint ProfiNetDeviceVendorId = 0x60C8;

        public static readonly Guid ProfiNetSafetyDeviceGuid = new Guid("2169EE3F-7FA0-4d58-SYRITIA6-6E4776DD3F8B");

        /// <summary>
        /// Default description file, used for any firmware version other than 8.0 to 8.4.
        /// </summary>
        public static readonly string SafetyBusDescriptionFileName = "SafetyBusDescription.xml";

        /// <summary>
        /// Used when the firmware major version is 8 and the minor version is below 3.
        /// </summary>
        public static readonly string SafetyBusDescriptionFileName82 = "SafetyBusDescription82.xml";

        /// <summary>
        /// Used for firmware 8.3 and 8.4.
        /// </summary>
        public static readonly string SafetyBusDescriptionFileName8384 = "SafetyBusDescription8384.xml";

        /// <summary>
        /// Manifest resource name read by ValidateBusDescription; it must equal the embedded XSD's
        /// full resource name, namespace path included.
        /// </summary>
        public static readonly string SchemaSafetyBusDescription = "BelneVel.SafetyBusconfigService.Infrastructure.Schemas.SafetyBusDescription.xsd";
        #endregion Constants
    }
}
