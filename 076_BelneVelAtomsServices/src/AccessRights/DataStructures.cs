using System;

namespace BelneVel.AtomsServices.AccessRights;

/// <summary>
/// The low 16 bits grant and the high 16 bits deny the same right; e.g. Writeable is 0x2 to grant
/// and 0x20000 to deny.
/// </summary>
[Flags]
public enum AccessRights : uint
{
    None = 0x00000,
    GrantVisible = 0x00001,
    GrantVisibleWriteable = 0x00003,
    GrantVisibleExpandable = 0x00005,
    GrantVisibleWriteableExpandable = 0x00007,
    GrantWriteable = 0x00002,
    GrantExpandable = 0x00004,
    GrantRestorable = 0x00008,
    /// <summary>
    /// GrantAll and DenyAll cover whole halves, including bits that have no name.
    /// </summary>
    GrantAll = 0xFFFF,
    DenyVisible = 0x10000,
    DenyVisibleWriteable = 0x30000,
    DenyVisibleExpandable = 0x50000,
    DenyVisibleWriteableExpandable = 0x70000,
    DenyWriteable = 0x20000,
    DenyExpandable = 0x40000,
    DenyRestorable = 0x80000,
    DenyAll = 0xFFFF0000,
    All = 0xffffffff,
    // Names used by the MadaConfiguration code.
    Read = GrantVisible,
    Write = GrantWriteable,
    ReadExtended = GrantExpandable,
    Restorable = GrantRestorable,
    Execute = 0x00010,
    Delete = 0x00020,
    Select = 0x00040,
    Fixate = 0x00080,
    Catalog = 0x00100,
    DeleteRestricted = 0x00200,
    RemoteInvisible = 0x00400,
    RemoteModify = 0x00800,
    RestoreToRemoteRestorePoint = 0x01000,
    RestoreFomRemoteRestorePoint = 0x02000,
    ReadAccess = Read | ReadExtended,
    WriteAccess = ReadAccess | Write,
    RestoreAccess = ReadAccess | Restorable,
    ResetAccess = Restorable,
    DisplayAccess = Read,
    ModifyAccess = WriteAccess,
    Modify = Write,
    ReadWrite = Read | Write,
    ReadWriteExecute = Read | Write | Execute,
    RestorableReadAccess = Restorable | ReadAccess,
    RestorableWriteAccess = Restorable | WriteAccess,
    ReadOnly = DenyWriteable,
    Hidden = DenyVisible,
    Visible = GrantVisible,
    Writable = GrantWriteable,
    VisibleDenied = DenyVisible,
    WritableDenied = DenyWriteable,
    RestorableDenied = DenyRestorable,
    Invisible = DenyVisible,
    Fatal = Read | DenyWriteable,
    Warning = GrantAll,
    Restricted = DenyAll,
    FullAccess = GrantAll,
    GrantAccess = GrantAll,
    Admin = GrantAll,
    Denied = DenyAll,
    NoAccess = None,
    AllRightsOff = None,
    AllRightsOn = All,
    Any = All,
    AllIncludingRestorable = All,
    // Names the runtime tools (031) use: as rights to reset, Unlocked/Unrestricted clear every
    // deny bit; as rights to set, FullControl grants all, ReadAndWrite grants visible and
    // writeable, ConfigureExperts grants visible, writeable and expandable.
    Unlocked = DenyAll,
    Unrestricted = DenyAll,
    FullControl = GrantAll,
    ReadAndWrite = GrantVisibleWriteable,
    ConfigureExperts = GrantVisibleWriteableExpandable
}

/// <summary>
/// Specifies values for flags to filter the <see cref="IAccessRightsManager.GetAccessRights(Syritia.ObjectStore.DomainObjects.IDomainObject, AccessRightsFilter)"/>
/// result.
/// </summary>
[Flags]
public enum AccessRightsFilter : uint
{
    /// <summary> Don't filter the access rights. </summary>
    None = 0x0,
    /// <summary> Filter access rights to find visibility. </summary>
    Visible = 0x1,
    /// <summary> Filter access rights to find writeable-flag. </summary>
    Writeable = 0x2,
    /// <summary> Filter access rights to find expandable-flag (any level) </summary>
    Expandable = 0x4,
    /// <summary> Filter access rights to find restorable-flag </summary>
    Restorable = 0x8,
    /// <summary> All access rights are requested. </summary>
    All = Visible | Writeable | Expandable | Restorable,
}

/// <summary>
/// Per-right outcome: no entry, granted or denied.
/// </summary>
public enum AccessRightValue
{
    None = 0,
    Grant = 1,
    Deny = 2,
}

/// <summary>
/// Domain a provider serves; None means no domain.
/// </summary>
public enum AccessRightsDomain
{
    None = 0,
    Tool,
    User,
    Environment,
}
