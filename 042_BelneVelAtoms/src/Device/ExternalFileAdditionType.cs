// --------------------------------------------------------------------------------
// <summary>Type of external files added; the flags may be combined.</summary>
// --------------------------------------------------------------------------------
namespace BelneVel.Atoms.Device
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Members are powers of two, so they can be combined, for example Manual | Automatic = 3.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Atoms")]
    [System.Flags]
    public enum ExternalFileAdditionType
    {
        /// <summary>
        /// Zero means no flags; a test such as (value &amp; None) is always zero and tells nothing.
        /// </summary>
        [EnumMember]
        None = 0,

        [EnumMember]
        Manual = 0x1,

        [EnumMember]
        Automatic = 0x2,

        [EnumMember]
        SavedExternal = 0x4,

        [EnumMember]
        ForcedManual = 0x8,

        [EnumMember]
        ProjectDocumentation = 0x10,

        [EnumMember]
        OnCopy = 0x20,
        [EnumMember]
        DefaultFile = 0x40,
        Automatically = Automatic,
        AddedAutomatically = Automatic,
        External = SavedExternal,
    }
}
