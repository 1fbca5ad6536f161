namespace BelneVel.Vrp.Repository
{
    //
    // Due to 18.12.2017 not all values are available as .net library.
    // Therefore enumeration from AxMSTSCLib due to REMOTE_DESKTOP_CLIENT.chm.
    //
    public enum RdpDisconnectionReason
    {
        // ExtendedDisconnectReason
        NoInfo = 0,
        /// <summary>
        /// Values equal the remote desktop control's reason codes, so a raw code casts directly.
        /// Codes not listed still cast but print as numbers.
        /// </summary>
        LocalNotError = 1,
        RemoteByUser = 2,
        ByServer = 3,

        // L2 Transport error codes
        DnsLookupFailed = 0x104,
        /// <summary>
        /// OutOfMemory, OutOfMemory2 and OutOfMemory3 (0x106, 0x206, 0x306) share one meaning; the
        /// suffixes only keep the names unique.
        /// </summary>
        OutOfMemory = 0x106,
        ConnectionTimedOut = 0x108,

        // L1 Transport error codes
        SocketConnectFailed = 0x204,
        OutOfMemory2 = 0x206,
        HostNotFound = 0x208,
        WinsockSendFailed = 0x304,
        OutOfMemory3 = 0x306,
        InvalidIPAddr = 0x308,
        SocketRecvFailed = 0x404,
        InvalidSecurityData = 0x406,
        InternalError = 0x408,
        InvalidEncryption = 0x506,
        DnsLookupFailed2 = 0x508,
        GetHostByNameFailed = 0x604,
        InvalidServerSecurityInfo = 0x606,
        TimerError = 0x608,
        TimeoutOccurred = 0x704,
        ServerCertificateUnpackErr = 0x706,
        InvalidIP = 0x804,
        LicensingFailed = 0x808,
        AtClientWinsockFDClose = 0x904,
        InternalSecurityError = 0x906,
        LicensingTimeout = 0x908,
        InternalSecurityError2 = 0xA06,
        EncryptionError = 0xB06,
        DecryptionError = 0xC06,
        ClientDecompressionError = 0xC08,

        // Protocol Error codes
        SessionStolen = 0xB08
    }
}
