namespace BelneVel.AFApplicationCore.FileAssociation
{
using System;

/// <summary>
/// Values for the EditFlags entry of a Windows shell file type. They are combined bitwise.
/// </summary>
[Flags]
public enum EditFlags : uint
{
    None           = 0x00000000,
    Exclude        = 0x00000001,  // prevent this file type from being included in the Open With list
    Show           = 0x00000002,
    HasExtension   = 0x00000004,
    NoEdit         = 0x00000008,  // disable editing of this file type via assoc. dlg
    NoRemove       = 0x00000010,  // disable removing of this file type via assoc. dlg
    NoNewVerb      = 0x00000020,  // disable adding a new verb via assoc. dlg
    NoEditVerb     = 0x00000040,  // disable editing verb via assoc. dlg
    NoRemoveVerb   = 0x00000080,  // disable removing verb via assoc. dlg
    NoEditDesc     = 0x00000100,  // disable editing description via assoc. dlg
    NoEditIcon     = 0x00000200,  // disable editing default icon via assoc. dlg
    NoEditDflt     = 0x00000400,  // disable editing default verb via assoc. dlg
    NoEditVerbCmd  = 0x00000800,  // disable editing verb command via assoc. dlg
    NoEditVerbExe  = 0x00001000,  // disable editing verb application via assoc. dlg
    NoDDE          = 0x00002000,  // disable editing DDE Enabled via assoc. dlg
    /// <summary>
    /// 0x4000 is not defined here, so the bit values skip from NoDDE to NoEditMIME.
    /// </summary>
    NoEditMIME     = 0x00008000,  // disable editing MIME via assoc. dlg
    OpenIsSafe     = 0x00010000,  // OK to "Open" without prompting (overrides trust info)
    AlwaysUnsafe   = 0x00020000,  // Prompt before Opening, even if trusted
    AlwaysShowExtension = 0x00040000,  // always show the extension for this file class
    /// <summary>
    /// 0x80000 is not defined, so this value follows AlwaysShowExtension by two bits.
    /// </summary>
    NoRecentDocuments   = 0x00100000,  // Disallow setting this as a recent doc
}
}
