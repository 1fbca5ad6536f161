namespace Syritia.Fdt.Container
{
    public partial interface IDtmProxy
    {
        /// <summary>
        /// The FDT tag of the DTM: the name the DTM itself gives its device type (e.g. "GsdDtm DTM"),
        /// which the user's renaming of the node does not change.
        /// </summary>
        string FdtTag { get; }
    }
}
