namespace BelneVel.FieldbusMerge.Interfaces
{
    using Model.Common;

    /// <summary>
    ///     Defines a active merge tree node.
    /// </summary>
    public interface IActiveDtmTreeNode
    {
        /// <summary>
        ///     Gets the display name
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        ///     Gets a reference to the dtm instance.
        /// </summary>
        object GetDtmInstance { get; }

        /// <summary>
        ///     Gets the type of the dtm.
        /// </summary>
        Syritia.Fdt.Container.DtmType DtmType { get; }

        /// <summary>
        ///     Gets the parent node.
        /// </summary>
        IDtmTreeNodeProxy Parent { get; }

        /// <summary>
        ///     Adds a child tree node into method parameter define ChildrenTagCollectionSelection choice system tags.
        /// </summary>
        ///  <param name="signalMerger">Signal merger to be used for child transfer</param>
        /// <param name="child">The child.</param>
        /// <param name="childCollection">Type of system tag collection.</param>
        /// <returns>the new child on target</returns>
        IDtmTreeNodeProxy AddChild(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy child, ChildrenTagCollection childCollection);

        /// <summary>
        ///     Adds a child tree node with child's bus protocol tag collection all.
        /// </summary>
        /// <param name="signalMerger">Signal merger to be used for child transfer</param>
        /// <param name="child">The child.</param>
        /// <returns>the active added child</returns>
        IDtmTreeNodeProxy AddChild(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy child);

        /// <summary>
        /// Replace the current active node where new one comes from.
        /// </summary>
        /// <param name="signalMerger">Signal merger to be used for child transfer</param>
        /// <param name="source">the new node.</param>
        /// <returns>The new node </returns>
        IDtmTreeNodeProxy Replace(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy source);

        /// <summary>
        ///     Adds a child tree node using system tag tree as given based on the tag collection.
        /// </summary>
        /// <param name="signalMerger">Signal merger to be used for child transfer</param>
        /// <param name="child">The child.</param>
        /// <param name="systemTagTree">The system tag tree.</param>
        bool AddChild(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy child, SystemTagTree systemTagTree);

        /// <summary>
        ///     Deletes this instance.
        /// </summary>
        /// <returns>if the node is deleted</returns>
        bool Delete();

        /// <summary>
        ///     Gets the DTM parameter root.
        /// </summary>
        /// <returns>hfunção para obter o dtm parameter root</returns>
        Dtms.Common.Xml.DTMParameterSchema.DTMParameterRoot GetDtmParameterRoot();

        /// <summary>
        ///     Gets the DTM variables.
        /// </summary>
        /// <returns>colleciton of controller informations</returns>
        Dtms.Common.Xml.FDTDataTypesSchema.DtmVariables GetDtmVariables();

        /// <summary>
        ///     Gets the master slave busses.
        /// </summary>
        /// <returns>a collection of slave busses</returns>
        System.Collections.Generic.IList<Dtms.Common.Xml.DTMParameterSchema.MasterSlaveBus> GetMasterSlaveBusses();

        /// <summary>
        ///     Gets the internal topology.
        /// </summary>
        /// <returns>the internal topology object</returns>
        Dtms.Common.Xml.DTMParameterSchema.InternalTopology GetInternalTopology();

        /// <summary>
        ///     Returns the complete parameters of the dtm as string representation.
        /// </summary>
        /// <returns>The Dtm parameters as string</returns>
        string GetParametersAsString();

        /// <summary>
        ///     Gets the user defined bus.
        /// </summary>
        /// <returns>the user defined bus object</returns>
        Dtms.Common.Xml.DTMParameterSchema.UserDefinedBus GetUserDefinedBus();

        /// <summary>
        ///     Saves this instance.
        /// </summary>
        /// <returns>it it has changed and saved</returns>
        bool Save();

        /// <summary>
        ///     Updates with the specified new dtm parameter root.
        /// </summary>
        /// <param name="dtmParameterRoot">The dtm parameter root.</param>
        /// <returns>if update is finishd</returns>
        bool Update(Dtms.Common.Xml.DTMParameterSchema.DTMParameterRoot dtmParameterRoot);

        /// <summary>
        ///     Commits the changes.
        /// </summary>
        void CommitChanges();

        /// <summary>
        ///     Initializes this instance.
        /// </summary>
        void Initialize();
    }
}
