namespace BelneVel.FieldbusMerge.Model.Common
{
    /// <summary>
    ///     Enumeration for selecting the child tags collection for FDT parameters.
    /// </summary>
    public enum ChildrenTagCollectionSelection
    {
        /// <summary>
        ///     The tag element selected children of baseprotocol e.g. EtherCatDevice for EtherCat.
        /// </summary>
        Base,

        /// <summary>
        ///     The tag element all children e.g EtherCatDevices.
        /// </summary>
        All,

        /// <summary>
        ///     The tag element children selected by user/ui.
        /// </summary>
        Selection
    }
}
