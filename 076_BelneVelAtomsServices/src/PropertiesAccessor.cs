/*
 * Wraps a properties tree of nodes and properties held in an object store, resolving paths from a
 * start node (the accessor's own Node unless one is passed) to read, write, create and delete
 * nodes, properties and metadata. Most public methods come in pairs: the short overload passes
 * Node to the one taking an explicit startNode. Delete, set and create methods check
 * objectStore.CurrentTransactionDomain. If a transaction is already active they change the tree
 * directly, so the change joins that transaction. Otherwise they wrap the change in their own
 * OsTrans and call EndUpdate. GetPropertyNode walks Nodes collections segment by segment, while
 * property lookups are left to the node's own GetProperty, GetValue and ContainsProperty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO;


namespace BelneVel.AtomsServices
{
    /// <summary>
    ///     Provides access to the properties tree of a domain object in the object store.
    /// </summary>
    public class PropertiesAccessor : IPropertiesAccessor
    {
        private readonly IObjectStore objectStore;

        public INamedDomainObject DomainObject { get; private set; }

        /// <summary>
        /// Roots the accessor at the domain object's PropertiesRoot.
        /// </summary>
        public PropertiesAccessor(INamedDomainObject domainObject, IObjectStore objectStore)
        {
            this.objectStore = objectStore;

            DomainObject = domainObject;
            Node = domainObject.PropertiesRoot;
        }

        /// <summary>
        /// Roots the accessor at an arbitrary node. DomainObject is the node's parent only when
        /// that parent is an INamedDomainObject, and null otherwise because of the as cast.
        /// </summary>
        public PropertiesAccessor(IPropertiesNode node, IObjectStore objectStore)
        {
            this.objectStore = objectStore;

            Node = node;
            DomainObject = node.Parent as INamedDomainObject;
        }


        public IPropertiesNode Node { get; protected set; }


        /// <summary>
        /// Removes the node at path, relative to Node, together with its subtree. A path that does
        /// not resolve is silently ignored.
        /// </summary>
        public void DeleteNode(string path)
        {
            IPropertiesNode propertyNode = GetPropertyNode(path, Node);

            if (propertyNode != null)
            {
                // When the caller already has a transaction open, the removal becomes part of it
                // and is finished by that caller; the else branch opens and ends a transaction
                // named for this operation.
                if (objectStore.CurrentTransactionDomain.IsTransactionActive)
                {
                    propertyNode.Remove();
                }
                else
                {
                    using (OsTrans transaction = new OsTrans(objectStore, "RemoveNode"))
                    {
                        propertyNode.Remove();
                        transaction.EndUpdate();
                    }
                }
            }
        }

        public void DeleteChildNodes(string path)
        {
            DeleteChildNodes(path, Node);
        }

        /// <summary>
        /// Empties the resolved node's child-node list but keeps the node itself and its
        /// properties. An unresolved path does nothing.
        /// </summary>
        public void DeleteChildNodes(string path, IPropertiesNode startNode)
        {
            IPropertiesNode propertyNode = GetPropertyNode(path, startNode);

            if (propertyNode != null)
            {
                if (objectStore.CurrentTransactionDomain.IsTransactionActive)
                {
                    RemoveChildren(propertyNode.Nodes);
                }
                else
                {
                    using (OsTrans transaction = new OsTrans(objectStore, "RemoveChildNodes"))
                    {
                        RemoveChildren(propertyNode.Nodes);

                        transaction.EndUpdate();
                    }
                }
            }
        }

        public void DeleteChildProperties(string path)
        {
            DeleteChildProperties(path, Node);
        }

        /// <summary>
        /// Empties the resolved node's property list and leaves its child nodes in place.
        /// </summary>
        public void DeleteChildProperties(string path, IPropertiesNode startNode)
        {
            IPropertiesNode propertyNode = GetPropertyNode(path, startNode);

            if (propertyNode != null)
            {
                if (objectStore.CurrentTransactionDomain.IsTransactionActive)
                {
                    RemoveChildren(propertyNode.Properties);
                }
                else
                {
                    using (OsTrans transaction = new OsTrans(objectStore, "RemoveChildProperties"))
                    {
                        RemoveChildren(propertyNode.Properties);

                        transaction.EndUpdate();
                    }
                }
            }
        }

        public void DeleteProperty(string path)
        {
            DeleteProperty(path, Node);
        }

        /// <summary>
        /// Resolves the property with the node's own GetProperty rather than GetPropertyNode, then
        /// removes it from its owning node's Properties. Nothing is removed when the parent is not
        /// an IPropertiesNode.
        /// </summary>
        public void DeleteProperty(string path, IPropertiesNode startNode)
        {
            IPropertyDescription property = startNode.GetProperty(path);
            var parent = property.Parent as IPropertiesNode;

            if (parent != null)
            {
                if (objectStore.CurrentTransactionDomain.IsTransactionActive)
                {
                    parent.Properties.Remove(property);
                }
                else
                {
                    using (OsTrans transaction = new OsTrans(objectStore, "RemoveProperty"))
                    {
                        parent.Properties.Remove(property);
                        transaction.EndUpdate();
                    }
                }
            }
        }

        public IEnumerable<IPropertiesNode> GetChildPropertyNodes(string path)
        {
            return GetChildPropertyNodes(path, Node);
        }

        /// <summary>
        /// Returns null, not an empty sequence, when the path does not resolve.
        /// </summary>
        public IEnumerable<IPropertiesNode> GetChildPropertyNodes(string path, IPropertiesNode startNode)
        {
            IPropertiesNode propertyNode = GetPropertyNode(path, startNode);

            return propertyNode?.Nodes;
        }

        /// <summary>
        /// The new accessor shares this object store and treats node as its Node.
        /// </summary>
        public IPropertiesAccessor GetNodeAccessor(IPropertiesNode node)
        {
            return new PropertiesAccessor(node, objectStore);
        }

        public IPropertyDescription GetPropertyDescription(string path)
        {
            return GetPropertyDescription(path, Node);
        }

        public IPropertyDescription GetPropertyDescription(string path, IPropertiesNode startNode)
        {
            return startNode.GetProperty(path);
        }

        public IEnumerable<IPropertyDescription> GetPropertyDescriptions(string path)
        {
            return GetPropertyDescriptions(path, Node);
        }


        /// <summary>
        /// Returns null when the path does not resolve, so callers must check before enumerating.
        /// </summary>
        public IEnumerable<IPropertyDescription> GetPropertyDescriptions(string path, IPropertiesNode startNode)
        {
            IPropertiesNode propertyNode = GetPropertyNode(path, startNode);

            return propertyNode?.Properties;
        }


        public IPropertiesNode GetPropertyNode(string path)
        {
            return GetPropertyNode(path, Node);
        }


        /// <summary>
        /// Splits the path into segments and descends one child name per segment, returning null at
        /// the first missing name. For example, segments A and B lead from startNode.Nodes[A] to
        /// that node's Nodes[B]. The found flag is set when the last segment is consumed, so it
        /// stays false only for an empty segment list.
        /// </summary>
        public IPropertiesNode GetPropertyNode(string path, IPropertiesNode startNode)
        {
            List<string> pathNodes = GetPathNodes(path);

            // A null start node fails with InvalidOperationException before any lookup.
            IPropertiesNode currentNode = startNode ?? throw new InvalidOperationException("StartNode does not exist");

            bool found = false;
            int i = 0;

            foreach (string nodeName in pathNodes)
            {
                i++;
                IDomainObjectList<IPropertiesNode> nodes = currentNode.Nodes;

                if (!nodes.Contains(nodeName))
                {
                    return null; // Node not found
                }

                currentNode = nodes[nodeName];

                if (i == pathNodes.Count)
                {
                    found = true;
                }
            }

            if (!found)
            {
                return null;
            }

            return currentNode;
        }


        /// <summary>
        /// Reads a CLR property by name from the domain object's InterfaceType through reflection,
        /// not from the properties tree. A missing property throws ArgumentException, and a null
        /// value returns default(T). The direct cast needs T to match the runtime type: a boxed int
        /// read as long throws InvalidCastException.
        /// </summary>
        public T GetPropertyValue<T>(IDomainObject domainObject, string propertyName)
        {
            PropertyInfo propertyInfo = domainObject.InterfaceType.Property(propertyName);

            if (propertyInfo == null)
            {
                throw new ArgumentException("Property not found.", propertyName);
            }

            object value = propertyInfo.GetValue(domainObject, null);

            if (value == null)
            {
                return default(T);
            }

            return (T)value;
        }

        public T GetPropertyValue<T>(string path)
        {
            return GetPropertyValue<T>(path, Node);
        }

        /// <summary>
        /// Conversion and missing-path behaviour are left to the node's GetValue.
        /// </summary>
        public T GetPropertyValue<T>(string path, IPropertiesNode startNode)
        {
            return startNode.GetValue<T>(path);
        }

        public bool PropertyExists(string path)
        {
            // Returns false when Node is null, whereas the startNode overload calls
            // ContainsProperty on startNode directly.
            return Node?.ContainsProperty(path) == true;
        }

        public bool PropertyExists(string path, IPropertiesNode startNode)
        {
            return startNode.ContainsProperty(path);
        }

        public void SetPropertyValue<T>(string path, T value)
        {
            SetPropertyValue(path, value, Node);
        }

        /// <summary>
        /// Creates or overwrites the property through SetValue. The fallback OsTrans is built from
        /// Node, not from startNode or the store.
        /// </summary>
        public void SetPropertyValue<T>(string path, T value, IPropertiesNode startNode)
        {
            if (objectStore.CurrentTransactionDomain.IsTransactionActive)
            {
                SetValue(path, startNode, value);
            }
            else
            {
                using (OsTrans transaction = new OsTrans(Node))
                {
                    SetValue(path, startNode, value);
                    transaction.EndUpdate();
                }
            }
        }

        public IPropertiesNode CreateNode(string neededPath)
        {
            return CreateNode(neededPath, Node);
        }

        /// <summary>
        /// Delegates creation of the path to startNode.CreateNode, using the same
        /// active-transaction check as the setters, and returns the node it produced.
        /// </summary>
        public IPropertiesNode CreateNode(string neededPath, IPropertiesNode startNode)
        {
            IPropertiesNode propertyNode;

            if (objectStore.CurrentTransactionDomain.IsTransactionActive)
            {
                propertyNode = startNode.CreateNode(neededPath);
            }
            else
            {
                using (OsTrans transaction = new OsTrans(Node))
                {
                    propertyNode = startNode.CreateNode(neededPath);
                    transaction.EndUpdate();
                }
            }

            return propertyNode;
        }

        /// <summary>
        /// Path handling is left to Node.ContainsNode; no segment walk is done here.
        /// </summary>
        public bool NodeExists(string path)
        {
            return Node.ContainsNode(path);
        }

        /// <summary>
        /// Returns default(T) when the property is absent instead of creating it.
        /// </summary>
        public T GetPropertyMetadataValue<T>(string path, string name)
        {
            if (!Node.ContainsProperty(path))
            {
                return default(T);
            }
            IPropertyDescription property = Node.GetProperty(path);
            return property.GetMetaDataValue<T>(name);
        }

        /// <summary>
        /// A missing property is first created with a null value so the metadata has something to
        /// attach to. No OsTrans is opened here, so the change runs in whatever transaction context
        /// the caller has.
        /// </summary>
        public void SetPropertyMetadataValue<T>(string path, string name, T value)
        {
            IPropertyDescription property = Node.ContainsProperty(path) ? Node.GetProperty(path) : Node.CreateProperty(path, null);
            property.SetMetaDataValue(name, value);
        }

        /// <summary>
        /// Creates a null-valued property on Node inside an OsTrans built from Node and ended with
        /// EndUpdate.
        /// </summary>
        public IPropertyDescription CreateProperty(string path)
        {
            IPropertyDescription propertyTest;
            using (OsTrans transaction = new OsTrans(Node))
            {
                propertyTest = Node.CreateProperty(path, null);
                transaction.EndUpdate();
            }
            return propertyTest;
        }

        /// <summary>
        /// Gets or creates the node at path, then stores the metadata on it; like the property
        /// variant, it opens no transaction.
        /// </summary>
        public void SetNodeMetadataValue<T>(string path, string name, T value)
        {
            IPropertiesNode node = Node.ContainsNode(path) ? Node.GetNode(path) : Node.CreateNode(path);
            node.SetMetaDataValue(name, value);
        }

        /// <summary>
        /// Returns false when the node is missing, before any metadata lookup.
        /// </summary>
        public bool ContainsNodeMetadataValue(string path, string name)
        {
            if (!Node.ContainsNode(path))
            {
                return false;
            }
            IPropertiesNode node = Node.GetNode(path);
            return node.ContainsMetaData(name);
        }

        /// <summary>
        /// Split is called without options, so any empty segment left after NormalizePath stays in
        /// the list and is looked up as a child named by the empty string.
        /// </summary>
        private static List<string> GetPathNodes(string path)
        {
            return path.NormalizePath().Split(Path.DirectorySeparatorChar).ToList();
        }

        /// <summary>
        /// Reads index 0 on each pass until Count reaches zero, so the loop keeps working while
        /// Remove shrinks the list under it.
        /// </summary>
        private static void RemoveChildren<T>(IDomainObjectList<T> list) where T : class, IDomainObject
        {
            while (list.Count > 0)
            {
                T child = list[0];

                if (child != null)
                {
                    list.Remove(child);
                }
            }
        }

        /// <summary>
        /// Passes the value straight to CreateProperty for a new property; an existing property
        /// only has its Value replaced, which keeps its metadata.
        /// </summary>
        private void SetValue<T>(string path, IPropertiesNode startNode, T value)
        {
            if (!PropertyExists(path, startNode))
            {
                startNode.CreateProperty(path, value);
            }
            else
            {
                startNode.GetProperty(path).Value = value;
            }
        }

    }
}
