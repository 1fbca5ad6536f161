namespace BelneVel.AtomsServices.ExtensionMethods
{
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using global::BelneVel.Atoms;

    /// <summary>
    /// The extension methods for the property description.
    /// </summary>
    public static class PropertyDescriptionExtensions
    {
        /// <summary>
        /// Sets a metadata value.
        /// </summary>
        /// <param name="propertyDescription">The PropertyDescription.</param>
        /// <param name="identifier">Unique identifier of the meta-property.</param>
        /// <param name="value">Value to set.</param>
        public static void Set(
            this IPropertyDescription propertyDescription,
            string identifier,
            object value)
        {
            // Updates existing metadata in place and creates it only when missing, so the
            // identifier is never added twice.
            if (propertyDescription.ContainsMetaData(identifier))
            {
                propertyDescription.MetaData[identifier].Value = value;
            }
            else
            {
                propertyDescription.CreateMetaData(identifier, value);
            }
        }

        /// <summary>
        /// Gets a metadata value.
        /// </summary>
        /// <param name="propertyDescription">The PropertyDescription.</param>
        /// <param name="identifier">Unique identifier of the meta-property.</param>
        /// <returns>The metadata value.</returns>
        /// <typeparam name="T">The value type.</typeparam>
        public static T Get<T>(
            this IPropertyDescription propertyDescription,
            string identifier)
        {
            // Missing metadata yields default(T), e.g. 0 or false, which cannot be told apart from
            // a stored default.
            return propertyDescription.ContainsMetaData(identifier) ?
                propertyDescription.GetMetaDataValue<T>(identifier) : default(T);
        }

        /// <summary>
        /// Gets a metadata value.
        /// </summary>
        /// <param name="propertyDescription">The PropertyDescription.</param>
        /// <param name="identifier">Unique identifier of the meta-property.</param>
        /// <returns>The metadata value.</returns>
        public static object Get(
            this IPropertyDescription propertyDescription,
            string identifier)
        {
            return propertyDescription.ContainsMetaData(identifier)
                       ? propertyDescription.GetMetaDataValue<object>(identifier)
                       : null;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <param name="propertyDescription">The property.</param>
        /// <param name="domainObject">The domain object.</param>
        /// <returns>The path to the designated domainObject.</returns>
        public static string GetPath(this IPropertyDescription propertyDescription, out INamedDomainObject domainObject)
        {
            // The path starts from the property's pure name and is built upwards through its
            // parent nodes.
            return GetPath(propertyDescription.Parent as IPropertiesNode, GetPureName(propertyDescription.Name), out domainObject);
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <param name="node">The property node.</param>
        /// <param name="domainObject">The domain object.</param>
        /// <returns>The path to the designated domainObject.</returns>
        public static string GetPath(this IPropertiesNode node, out INamedDomainObject domainObject)
        {
            return GetPath(node.Parent as IPropertiesNode, GetPureName(node.Name), out domainObject);
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <param name="parent">The parent property node.</param>
        /// <param name="path">The path to build upon.</param>
        /// <param name="domainObject">The designated domainObject.</param>
        /// <returns>The path to the designated domainObject.</returns>
        private static string GetPath(IPropertiesNode parent, string path, out INamedDomainObject domainObject)
        {
            // If the start node has no parent, domainObject stays null and the bare name is
            // returned without a prefix.
            domainObject = parent as INamedDomainObject;

            while (parent != null)
            {
                // Only nodes whose parent is not a named domain object add their name, so the node
                // directly under the owning object is left out of the path.
                domainObject = parent.Parent as INamedDomainObject;
                if (domainObject == null)
                {
                    path = GetPureName(parent.Name) + "/" + path;
                }

                parent = parent.Parent as IPropertiesNode;
            }

            if (domainObject != null)
            {
                path = "wov://" + domainObject.InterfaceType.Name + "/" + path;
            }

            return path;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The pure name.</returns>
        private static string GetPureName(string name)
        {
            if (name == null)
            {
                return string.Empty;
            }

            // Text up to and including the first '#' is dropped, e.g. "x#Speed" gives "Speed"; a
            // name without '#' is kept whole.
            return name.Substring(name.IndexOf('#') + 1);
        }
    }
}
