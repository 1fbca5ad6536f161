using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.IO;

namespace BelneVel.Atoms
{

    /// <summary>
    /// Paths are first normalized and then split on the platform directory separator. So "A/B/C" or
    /// "A\B\C" is walked as the nodes A and B, followed by the final element C.
    /// </summary>
    public static class PropertiesNodeExtensions
    {
        /// <summary>
        /// Checks if a path to a metadata is correct, via using Syritia's DomainObjectList.Contains
        /// </summary>
        /// <param name="property">The PropertyDescription containing the meta data node</param>
        /// <param name="metaDataName">The path of the meta data node</param>
        /// <returns>True if the Metadata path is correct</returns>
        public static bool ContainsMetaData(this IPropertyDescription property, string metaDataName)
        {
            return property.MetaData.Contains(metaDataName);
        }

        /// <summary>
        /// Checks if a path to a properties node is correct, via using Syritia's DomainObjectList.Contains
        /// </summary>
        /// <param name="node">Properties Node</param>
        /// <param name="metaDataName">The path of the meta data node</param>
        /// <returns>True if the Metadata path is correct</returns>
        public static bool ContainsMetaData(this IPropertiesNode node, string metaDataName)
        {
            return node.MetaData.Contains(metaDataName);
        }

        /// <summary>
        /// Checks if a path to a Propertiesnode is correct
        /// </summary>
        /// <param name="node">Root node</param>
        /// <param name="nodePath">Path to Node to search</param>
        /// <returns>True if the node path exists</returns>
        public static bool ContainsNode(this IPropertiesNode node, string nodePath)
        {
            // After normalization the path is split on the separator, and each element must name a
            // direct child of the node before it. One missing element makes the whole check false.
            nodePath = PathExtended.NormalizePath(nodePath);
            List<string> pathList = nodePath.Split(System.IO.Path.DirectorySeparatorChar).ToList();

            // The walk uses a local copy and stops at the first missing element. It never creates
            // nodes or changes the tree.
            IPropertiesNode currentNode = node;
            foreach (string pathElement in pathList)
            {
                IDomainObjectList<IPropertiesNode> children = currentNode.Nodes;
                if (children.Contains(pathElement) == false)
                {
                    return false;
                }
                else
                {
                    currentNode = children[pathElement];
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if a path to a Properity is correct
        /// </summary>
        /// <param name="node">Root Node</param>
        /// <param name="propertyPath">Path to Property</param>
        /// <returns>True if the property path exists</returns>
        public static bool ContainsProperty(this IPropertiesNode node, string propertyPath)
        {
            propertyPath = PathExtended.NormalizePath(propertyPath);
            List<string> pathList = propertyPath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            // The last path element is the property name and the ones before it are nodes. For
            // "A/B/Speed" the nodes A and B are walked and then Speed is looked up in B's
            // properties.
            string propertyName = pathList.Last();
            pathList.RemoveAt(pathList.Count - 1);

            foreach (string pathElement in pathList)
            {
                IDomainObjectList<IPropertiesNode> children = node.Nodes;
                if (children.Contains(pathElement) == false)
                {
                    return false;
                }
                else
                {
                    node = children[pathElement];
                }
            }

            // This looks up the name only through Contains. GetProperty also accepts a match on
            // SimpleName, so the two methods can disagree for the same path.
            return node.Properties.Contains(propertyName);
        }


        /// <summary>
        /// Sets the value of the meta data node with name "metaDataName"; if it does not exist it will be created.
        /// </summary>
        /// <param name="value">Value of property</param>
        public static void CreateMetaData(this IPropertyDescription property, string metaDataName, object value)
        {
            var metaDataList = property.MetaData;
            IPropertyDescription metaDataDesc;
            if (metaDataList.Contains(metaDataName))
            {
                metaDataDesc = metaDataList[metaDataName];
            }
            else
            {
                IObjectStore store = property.GetService<IObjectStore>();
                // A missing metadata entry is created in the object store that owns the property.
                // The new entry is then added to the list, and the instance that Add returns is
                // the one that receives the value.
                metaDataDesc = metaDataList.Add(store.CreateDomainObject<IPropertyDescription>(metaDataName));
            }

            metaDataDesc.Value = value;
        }

        /// <summary>
        /// Creates a group node in the existing tree, if it does not exist already; 
        /// if all parent nodes do not exists they will be created as well
        /// </summary>
        /// <param name="node">Root Node</param>
        /// <param name="path">The new path of the node</param>
        public static IPropertiesNode CreateNode(this IPropertiesNode node, string path)
        {
            // Each missing element along the path is created and added in turn. So
            // CreateNode(root, "A/B") on an empty root creates A and then B under A, and returns
            // B.
            IObjectStore store = node.GetService<IObjectStore>();
            path = PathExtended.NormalizePath(path);
            List<string> pathList = path.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            foreach (string pathElement in pathList)
            {
                IDomainObjectList<IPropertiesNode> children = node.Nodes;
                IPropertiesNode currentNode;
                if (children.Contains(pathElement))
                {
                    currentNode = children[pathElement];
                }
                else
                {
                    currentNode = store.CreateDomainObject<IPropertiesNode>(pathElement);
                    // Add returns the instance that the list holds, and the walk continues from
                    // that instance rather than from the one just created.
                    currentNode = children.Add(currentNode);
                }
                node = currentNode;
            }

            return node;
        }

        /// <summary>
        /// Creates any missing parent nodes, then creates the property or overwrites its value. The
        /// value is assigned before Add, so a new property is never in the list without its value.
        /// </summary>
        public static IPropertyDescription CreateProperty<T>(this IPropertiesNode node, string propertyPath, T value)
        {
            return node.CreateProperty(propertyPath, (object)value);
        }

        /// <summary>
        /// Creates any missing parent nodes, then creates the property or overwrites its value. The
        /// value is assigned before Add, so a new property is never in the list without its value.
        /// </summary>
        public static IPropertyDescription CreateProperty(this IPropertiesNode node, string propertyPath, object value)
        {
            IObjectStore store = node.GetService<IObjectStore>();
            propertyPath = PathExtended.NormalizePath(propertyPath);
            var pathList = propertyPath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            string propertyName = pathList.Last();
            pathList.RemoveAt(pathList.Count - 1);

            foreach (string pathElement in pathList)
            {
                IDomainObjectList<IPropertiesNode> children = node.Nodes;
                IPropertiesNode currentNode;
                if (children.Contains(pathElement))
                {
                    currentNode = children[pathElement];
                }
                else
                {
                    currentNode = store.CreateDomainObject<IPropertiesNode>(pathElement);
                    currentNode = children.Add(currentNode);
                }
                node = currentNode;
            }
            var se = node.Properties;
            IPropertyDescription result;
            if (se.Contains(propertyName))
            {
                result = se[propertyName];
                result.Value = value;
            }
            else
            {
                result = store.CreateDomainObject<IPropertyDescription>(propertyName);
                result.Value = value;
                result = se.Add(result);
            }
            return result;
        }

        /// <summary>
        /// Get value of meta data
        /// </summary>
        /// <typeparam name="T">Type of value</typeparam>
        /// <returns>Meta data value</returns>
        public static T GetMetaDataValue<T>(this IPropertyDescription property, string metaDataName)
        {
            // The indexer is used without a Contains check, and the cast is unchecked. A missing
            // entry or a value of another type fails here instead of returning a default.
            return (T) property.MetaData[metaDataName].Value;
        }

        /// <summary>
        /// Get value of meta data
        /// </summary>
        /// <typeparam name="T">Type of value</typeparam>
        /// <returns>Meta Data value object if exists</returns>
        public static T GetMetaDataValue<T>(this IPropertiesNode node, string metaDataName)
        {
            return (T) node.MetaData[metaDataName].Value;
        }

        /// <summary>
        /// Gets a node of the node tree, with the pathway being the reference to the wanted node.
        /// If the node or one of the parents is not found, null is returned.
        /// </summary>
        /// <param name="path">The path to the node that is going to be returned.</param>
        /// <returns>The node at the end of path or null if impossible to retrieve</returns>
        public static IPropertiesNode GetNode([NotNull] this IPropertiesNode node, string path)
        {
            // Only the root is checked for null. A null path is passed straight to NormalizePath.
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            path = PathExtended.NormalizePath(path);
            List<string> pathElements = path.Split(System.IO.Path.DirectorySeparatorChar).ToList();

            foreach (string pathElement in pathElements)
            {
                IDomainObjectList<IPropertiesNode> children = node.Nodes;
                if (children.Contains(pathElement) == false)
                {
                    return null;
                }
                else
                {
                    node = children[pathElement];
                }
            }
            return node;
        }

        /// <summary>
        /// This is a single-level indexer lookup with no path parsing and no Contains check.
        /// </summary>
        public static IPropertiesNode GetPropertiesNode(this IPropertiesNode node, string nodeName)
        {
            return node.Nodes[nodeName];
        }


        public static IPropertyDescription GetProperty(this IPropertiesNode node, string propertyPath)
        {
            propertyPath = PathExtended.NormalizePath(propertyPath);
            List<string> pathList = propertyPath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            string propertyName = pathList.Last();
            pathList.RemoveAt(pathList.Count - 1);

            foreach (string pathElement in pathList)
            {
                // The null checks let a root or intermediate node of null give null instead of
                // throwing.
                if (node == null)
                    return null;
                IDomainObjectList<IPropertiesNode> children = node.Nodes;
                if (children.Contains(pathElement) == false)
                {
                    return null;
                }
                else
                {
                    node = children[pathElement];
                }
            }

            if (node == null)
                return null;
            IDomainObjectList<IPropertyDescription> properties = node.Properties;
            if (properties == null)
                return null;
            // A property matches if either its Name or its SimpleName equals the last path
            // element, and the first such property in list order wins.
            return properties.FirstOrDefault(x => x.Name == propertyName || x.SimpleName() == propertyName);
        }

        public static bool TryGetProperty(this IPropertiesNode node, string propertyPath,
            out IPropertyDescription property)
        {
            property = GetProperty(node, propertyPath);
            return property != null;
        }

        /// <summary>
        /// Returns the value of an IPropertyDescription corresponding to a property path. If no node or
        /// property is found, null is returned. 
        /// </summary>
        /// <param name="path">The path to the property.</param>
        /// <returns>Some object, if the property was found, or null if not.</returns>
        public static T GetValue<T>(this IPropertiesNode node, string path)
        {
            // This uses default(T) as the fallback, so for a value type a missing property reads
            // as 0 or false. That cannot be told apart from a stored zero.
            return GetValue(node, path, default(T));
        }

        /// <summary>
        /// Returns the value of an IPropertyDescription corresponding to a property path. If no node or
        /// property is found, the default value is returned. 
        /// </summary>
        /// <typeparam name="T">The Type of the property value.</typeparam>
        /// <param name="path">The path to the property.</param>
        /// <param name="defaultValue">The value, that is returned, if the node or the property was not found.</param>
        /// <returns>Returns the property value with the property path.</returns>
        public static T GetValue<T>(this IPropertiesNode node, string path, T defaultValue)
        {
            IPropertyDescription property;
            // The property's existence is checked, but its type is not. A stored value of another
            // type throws InvalidCastException instead of returning defaultValue.
            return TryGetProperty(node, path, out property) ? (T) property.Value : defaultValue;
        }

        /// <summary>
        /// Adds a node to the node tree and assigns it a name.
        /// </summary>
        /// <param name="name">The name of the new node.</param>
        /// <param name="index">The position, where the node should be inserted.</param>
        /// <returns>Returns the new group node.</returns>
        public static IPropertiesNode InsertNode(this IPropertiesNode node, string name, int index)
        {
            IObjectStore store = node.GetService<IObjectStore>();
            // The returned node is the inserted child, not the parent it was inserted into. The
            // index goes unchecked to the list's Insert.
            node = node.Nodes.Insert(index, store.CreateDomainObject<IPropertiesNode>(name));
            return node;
        }

        public static void SetMetaDataValue<T>(this IPropertyDescription property, string metaDataName, T value)
        {
            var metaDataList = property.MetaData;
            if (!metaDataList.Contains(metaDataName))
            {
                IObjectStore store = property.GetService<IObjectStore>();
                metaDataList.Add(store.CreateDomainObject<IPropertyDescription>(metaDataName));
            }

            // The value is assigned through a fresh indexer lookup, so it also reaches an entry
            // that was just created.
            metaDataList[metaDataName].Value = value;
        }

        /// <summary>
        /// Sets the value of the meta data node with name "metaDataName"; if it does not exist it will be created.
        /// </summary>
        /// <param name="value">Value of property</param>
        public static void SetMetaDataValue<T>(this IPropertiesNode node, string metaDataName, T value)
        {
            var metaDataList = node.MetaData;
            if (!metaDataList.Contains(metaDataName))
            {
                IObjectStore store = node.GetService<IObjectStore>();
                metaDataList.Add(store.CreateDomainObject<IPropertyDescription>(metaDataName));
            }

            metaDataList[metaDataName].Value = value;
        }

        /// <summary>
        /// Get value of meta data if exists
        /// </summary>
        /// <typeparam name="T">Type of value</typeparam>
        /// <returns>True if meta data exists</returns>
        public static bool TryGetMetaDataValue<T>(this IPropertyDescription property, string metaDataName,
            out T value)
        {
            // This checks Contains before reading, so a missing entry returns false. A present
            // entry of the wrong type still throws on the cast.
            var metaDataList = property.MetaData;
            if (metaDataList.Contains(metaDataName))
            {
                value = (T) metaDataList[metaDataName].Value;
                return true;
            }
            else
            {
                value = default(T);
                return false;
            }
        }

        /// <summary>
        /// Get value of meta data if exists
        /// </summary>
        /// <typeparam name="T">Type of value</typeparam>
        /// <returns>True if meta data exists</returns>
        public static bool TryGetMetaDataValue<T>(this IPropertiesNode node, string metaDataName, out T value)
        {
            var metaDataList = node.MetaData;
            if (metaDataList.Contains(metaDataName))
            {
                value = (T) metaDataList[metaDataName].Value;
                return true;
            }
            else
            {
                value = default(T);
                return false;
            }
        }

        /// <summary>
        /// Sets the value of an existing property. If the property does not exist, the property is created.
        /// </summary>
        /// <param name="path">The path to the property.</param>
        /// <param name="value">The value, the property should have.</param>
        /// <returns>The property node, which contains the property.</returns>
        public static IPropertyDescription SetValue(this IPropertiesNode node, string path, object value)
        {
            IPropertyDescription property;
            // This resolves the path through GetProperty, including the SimpleName match. Only
            // when that finds nothing is CreateProperty used to build the missing nodes.
            if (TryGetProperty(node, path, out property))
            {
                property.Value = value;
            }
            else
            {
                property = CreateProperty(node, path, value);
            }
            return property;
        }
    }
}
