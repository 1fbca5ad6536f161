/*
 * Path-based access to the property nodes of a named domain object. It reads, writes, creates and
 * deletes nodes, properties and their metadata. Most path operations come in pairs: one without a
 * start node, and one where the path is taken relative to a given startNode. GetNodeAccessor
 * returns an accessor for another node.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using System.Collections.Generic;

    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms;

    public interface IPropertiesAccessor
    {
        /// <summary>
        /// DeleteNode is the only delete without a startNode overload.
        /// </summary>
        void DeleteNode(
            string path);

        void DeleteChildNodes(
            string path);

        void DeleteChildNodes(
            string path,
            IPropertiesNode startNode);

        void DeleteChildProperties(string path);

        void DeleteChildProperties(
            string path,
            IPropertiesNode startNode);

        void DeleteProperty(string path);

        void DeleteProperty(
            string path,
            IPropertiesNode startNode);

        IEnumerable<IPropertiesNode> GetChildPropertyNodes(
            string path);

        IEnumerable<IPropertiesNode> GetChildPropertyNodes(
            string path,
            IPropertiesNode startNode);

        /// <summary>
        /// An accessor for one node lets callers use the calls that lack a startNode overload
        /// against that node.
        /// </summary>
        IPropertiesAccessor GetNodeAccessor(
            IPropertiesNode node);

        IPropertyDescription GetPropertyDescription(
            string path);

        IPropertyDescription GetPropertyDescription(
            string path,
            IPropertiesNode startNode);

        IEnumerable<IPropertyDescription> GetPropertyDescriptions(
            string path);

        IEnumerable<IPropertyDescription> GetPropertyDescriptions(
            string path,
            IPropertiesNode startNode);

        IPropertiesNode GetPropertyNode(
            string path);

        IPropertiesNode GetPropertyNode(
            string path,
            IPropertiesNode startNode);

        /// <summary>
        /// The only overload addressed by a domain object and a property name instead of a path. T
        /// cannot be inferred from the arguments, so callers must state it.
        /// </summary>
        T GetPropertyValue<T>(
            IDomainObject domainObject,
            string propertyName);

        /// <summary>
        /// T appears only in the return type, so it must be written out, as in
        /// GetPropertyValue&lt;int&gt;(path).
        /// </summary>
        T GetPropertyValue<T>(
            string path);

        T GetPropertyValue<T>(string path, IPropertiesNode startNode);

        /// <summary>
        /// Returns true if the property exists.
        /// </summary>
        /// <param name="path">Path to the property.</param>
        /// <returns>True if the property exists; otherwise false.</returns>
        bool PropertyExists(
            string path);

        /// <summary>
        /// Returns true if the property exists.
        /// </summary>
        /// <param name="path">Path to the property.</param>
        /// <param name="startNode">The start node for navigating to the path.</param>
        /// <returns>True if the property exists; otherwise false.</returns>
        bool PropertyExists(string path, IPropertiesNode startNode);

        /// <summary>
        /// T is inferred from value unless it is given. SetPropertyValue(path, 1) runs with T =
        /// int, so write SetPropertyValue&lt;double&gt;(path, 1) when a double is meant.
        /// </summary>
        void SetPropertyValue<T>(
            string path,
            T value);

        void SetPropertyValue<T>(
            string path,
            T value,
            IPropertiesNode startNode);

        #region properties

        /// <summary>
        /// <see cref="Syritia.ObjectStore.DomainObject"/> where the properties 
        /// </summary>
        INamedDomainObject DomainObject { get; }

        IPropertiesNode Node { get; }
        /// <summary>
        /// Returns the created node. The overload below resolves neededPath from startNode.
        /// </summary>
        IPropertiesNode CreateNode(string neededPath);

        IPropertiesNode CreateNode(
            string neededPath,
            IPropertiesNode startNode);

        /// <summary>
        /// Unlike PropertyExists, NodeExists has no startNode overload.
        /// </summary>
        bool NodeExists(string path);

        /// <summary>
        /// Property metadata is addressed by a property path plus a metadata name, and has both a
        /// getter and a setter.
        /// </summary>
        T GetPropertyMetadataValue<T>(
            string path,
            string name);

        void SetPropertyMetadataValue<T>(
            string path,
            string name,
            T value);

        /// <summary>
        /// Returns the description of the new property, and has no startNode overload.
        /// </summary>
        IPropertyDescription CreateProperty(string path);

        /// <summary>
        /// Node metadata has a setter and a ContainsNodeMetadataValue check, but no getter.
        /// </summary>
        void SetNodeMetadataValue<T>(
            string path,
            string name,
            T value);

        bool ContainsNodeMetadataValue(
            string path,
            string name);

        #endregion
    }
}
