/*
 * Enumerations for the numeric fields of a PNIO status. There is one ErrorCode1 enum for each
 * ErrorClass member, and each numbers its codes consecutively from zero; ErrorDecode has four
 * values. No mapping between a class and its code enum is coded here, so callers must pick the
 * matching enum themselves.
 */
namespace BelneVel.Dtms.Profinet.ErrorHandling
{
    /// <summary>
    ///     Values of ErrorClass and ErrorDecode in PnioStatus as from V4 LRM Part 6.
    /// </summary>
    internal enum ErrorClass
    {
        /// <summary>
        /// Application is zero, so a default-initialised ErrorClass reads as Application rather
        /// than as no class.
        /// </summary>
        Application = 0x0,
        Access      = 0x1,
        Resource    = 0x2,
        UserSpecific = 0x3
    }

    /// <summary>
    /// Values run without gaps from 0x0 to 0x7.
    /// </summary>
    internal enum ErrorCode1Application
    {
        ReadError = 0x0,
        WriteError = 0x1,
        ModuleFailure = 0x2,

        NotSpecified    = 0x3,
        Busy            = 0x4,
        VersionConflict = 0x5,
        FeatureNotSupported = 0x6,
        UserSpecific = 0x7
    }

    internal enum ErrorCode1Access
    {
        InvalidIndex = 0x0,
        WriteLengthError = 0x1,
        InvalidSlotOrSubSlot = 0x2,
        TypeConflict = 0x3,
        InvalidAreaOrAPI = 0x4,
        StateConflict = 0x5,
        AccessDenied = 0x6,
        InvalidRange = 0x7,
        InvalidParameter = 0x8,
        InvalidType = 0x9,

        Backup = 0xA,
        UserSpecific = 0xB
    }

    internal enum ErrorCode1Resource
    {
        ReadConstrainConflict  = 0x0,
        WriteConstrainConflict = 0x1,
        ResourceBusy = 0x2,
        ResourceUnavailable = 0x3,

        NotSpecified = 0x4,
        UserSpecific = 0x5
    }

    internal enum ErrorCode1UserSpecific
    {
        UserSpecific = 0x0
    }

    /// <summary>
    ///     Values of ErrorClass and ErrorDecode in PnioStatus as from V4 LRM Part 6.
    /// </summary>
    internal enum ErrorDecode
    {
        /// <summary>
        /// Reserved is zero, so an unset ErrorDecode reads as Reserved.
        /// </summary>
        Reserved     = 0x0,
        PNIORW       = 0x1,
        PNIO         = 0x2,
        ManufacturerSpecific = 0x3
    }
}
