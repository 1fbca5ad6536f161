namespace Syritia.Fdt.Container
{
    /// <summary>
    /// How a DTM node's name is shown.
    /// </summary>
    public enum DtmNameDisplayPattern
    {
        /// <summary>The node's own name (its tag), which the user may change.</summary>
        Tag,

        /// <summary>The name of the DTM's device type.</summary>
        DtmTypeName,

        /// <summary>The node's name and, where it differs, the device type's name in brackets.</summary>
        TagAndDtmTypeName
    }
}
