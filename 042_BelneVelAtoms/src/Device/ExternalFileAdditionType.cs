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
        [EnumMember]
        Generated = 0x80,
        [EnumMember]
        Negotiable = 0x100,
        [EnumMember]
        Updated = 0x200,
        [EnumMember]
        DataOnlyForReconfiguration = 0x400,
        [EnumMember]
        NotAdditional = 0x800,
        [EnumMember]
        SimpleFile = 0x1000,
        [EnumMember]
        Deployment = 0x2000,
        [EnumMember]
        Target = 0x4000,
        [EnumMember]
        TargetOutput = 0x8000,
        Automatically = Automatic,
        AddedAutomatically = Automatic,
        External = SavedExternal,
        ExternalFile = SavedExternal,
        [EnumMember]
        AddToDevice = 0x10000,
    }
}
