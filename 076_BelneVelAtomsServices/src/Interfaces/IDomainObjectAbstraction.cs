namespace BelneVel.AtomsServices.Interfaces
{
    using System;

    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms;
    using BelneVel.AtomsServices.DomainObjectAbstraction;

    /// <summary>
    /// Binds domain objects to a tree view. GetSelectedObject returns null for an unbound node, and
    /// GetTypedSelectedObject also returns null when the cast fails. Bindings are removed one at a
    /// time or all at once.
    /// </summary>
    public interface IDomainObjectAbstraction
    {
        #region Events

        /// <summary>
        /// Occurs when something has changed (Data changed, Selection changed)
        /// in the tree view
        /// </summary>
        event EventHandler<ChangedEventArgs> DataChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Bind based on an DomainObjectList.
        /// </summary>
        /// <param name="domainObject">DomainObject which regulates the root object</param>
        /// <param name="domainObjectList">DomainObjectList with contents of the tree</param>
        void BindDomainList(
            INamedDomainObject domainObject,
            IDomainObjectList domainObjectList);

        /// <summary>
        /// Removes the binding for the given.
        /// </summary>
        /// <param name="domainObject">Binding to deactivate</param>
        void RemoveBinding(INamedDomainObject domainObject);

        /// <summary>
        /// Removes all existing node bindings
        /// </summary>
        void RemoveBindings();

        /// <summary>
        /// Let's you add your own NamedDomainObject to the treeview.
        /// </summary>
        /// <param name="namedDomainObject">NamedDomainObject to add as root element</param>
        void BindDomainObject(INamedDomainObject namedDomainObject);

        /// <summary>
        /// Get the current NamedDomainObject of the selected element in the tree view.
        /// </summary>
        /// <returns>The NamedDomainObject of the selected node if it is bound otherwise null.</returns>
        INamedDomainObject GetSelectedObject();

        /// <summary>
        /// Gets the selected object and tries casting it in the given type.
        /// </summary>
        /// <returns> If selected object could be casted successfully - the typed object otherwise null.</returns>
        T GetTypedSelectedObject<T>()
            where T : class, INamedDomainObject;

        /// <summary>
        /// Generates a hierarchical path-string to the object, starting from the root-object. 
        /// The elements in the hierarchical path are identified by their <see cref="INamedDomainObject.DisplayName"/>.
        /// </summary>
        /// <param name="domainObject">The domain object for which the path shall be generated.</param>
        /// <returns>A hierarchical path to the domain object.</returns>
        string GetSystemPath(INamedDomainObject domainObject);
        #endregion

        #region properties
        #endregion
    }
}
