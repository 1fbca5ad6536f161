using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using JetBrains.Annotations;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;

namespace BelneVel.AtomsServices.PropertiesNodeHandling
{
    /// <inheritdoc cref="PropertiesNodeModelBase" />
    public abstract class CollectionPropertiesNodeModelBase : PropertiesNodeModelBase, IEnumerable<IPropertiesNode>
    {
        #region constructors and initializers

        /// <inheritdoc cref="PropertiesNodeModelBase(IPropertiesNode)" />
        protected CollectionPropertiesNodeModelBase(IPropertiesNode node)
            : base(node) {}

        /// <inheritdoc cref="PropertiesNodeModelBase(IPropertiesNode,string,bool)"/>
        protected CollectionPropertiesNodeModelBase([NotNull] IPropertiesNode node,
            [NotNull] string path) : base(node, path, true) {}

        /// <inheritdoc cref="PropertiesNodeModelBase(INamedDomainObject,string,bool)"/>
        protected CollectionPropertiesNodeModelBase([NotNull] INamedDomainObject domainObject,
            [NotNull] string path) : base(domainObject, path, true) {}

        #endregion

        #region static methods

        /// <summary>
        ///     Creates a child node with the specified <paramref name="path" />.
        /// </summary>
        public static IPropertiesNode AddSubNode(IPropertiesNode node,
            string path)
        {
            using (OsTrans trans = new OsTrans(node))
            {
                IPropertiesNode result = node.CreateNode(path);
                trans.EndUpdate();
                return result;
            }
        }

        #endregion

        #region methods

        /// <summary>
        ///     Creates a child node with the specified <paramref name="path" /> below the cached node.
        /// </summary>
        /// <param name="path">The path.</param>
        public IPropertiesNode AddSubNode([NotNull] string path)
        {
            return AddSubNode(this.Node, path);
        }

        /// <summary>
        ///     Creates a sub node and wraps it in a model of type <typeparamref name="T" />.
        /// </summary>
        public T AddSubNode<T>([NotNull] string path) where T : PropertiesNodeModelBase
        {
            IPropertiesNode node = AddSubNode(path);
            // T needs a public constructor taking a single IPropertiesNode. The "as T" cast yields
            // null only if Activator returns another type.
            return Activator.CreateInstance(typeof (T), node) as T;
        }

        /// <summary>
        ///     Adds a sub node with a name, based on the given <paramref name="prefix" />.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        public IPropertiesNode AddSubNodeWithPrefix([NotNull] string prefix)
        {
            List<string> nameList = new List<string>();
            // Names come from the children the enumerator yields, which are Node.Nodes. The
            // generated name is therefore unique among the current child nodes.
            foreach (IPropertiesNode node in this)
                nameList.Add(SimpleName(node));
            string name = nameList.GetUniqueName(prefix);
            // Node creation runs inside a store transaction. EndUpdate is reached only on success,
            // so an exception leaves the transaction to be disposed without it.
            using (OsTrans trans = new OsTrans(this.Node))
            {
                IPropertiesNode result = this.Node.CreateNode(name);
                trans.EndUpdate();
                return result;
            }
        }

        /// <inheritdoc />
        public IEnumerator<IPropertiesNode> GetEnumerator()
        {
            return this.Node.Nodes.GetEnumerator();
        }

        /// <summary>
        ///     Inserts the sub node with prefix.
        /// </summary>
        public IPropertiesNode InsertSubNodeWithPrefix([NotNull] string prefix,
            int index)
        {
            List<string> nameList = new List<string>();
            foreach (IPropertiesNode node in this.Node.Nodes)
                nameList.Add(SimpleName(node));
            string name = nameList.GetUniqueName(prefix);
            using (OsTrans trans = new OsTrans(this.Node))
            {
                IPropertiesNode result = this.Node.InsertNode(name, index);
                trans.EndUpdate();
                return result;
            }
        }

        /// <summary>
        ///     Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        ///     An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        ///     Gets a node by name.
        /// </summary>
        /// <param name="name">The name of the sub node.</param>
        /// <returns>The node with the given name.</returns>
        [UsedImplicitly]
        protected IPropertiesNode GetSubNode([NotNull] string name)
        {
            // Names are compared with ==, which is case-sensitive. Null is returned when no child
            // matches.
            return this.FirstOrDefault(x => SimpleName(x) == name);
        }

        /// <inheritdoc />
        protected override void OnObjectSubNodesChanged(List<IPropertiesNode> createdSubNodes,
            List<IPropertiesNode> removedSubNodes) {}

        /// <summary>
        ///     Deletes the node below the cached node with the name and calls <code>Remove</code>.
        /// </summary>
        /// <param name="name">The name of the sub node.</param>
        protected void RemoveSubNode([NotNull] string name)
        {
            using (OsTrans trans = new OsTrans(this.Node))
            {
                // The node is looked up by name at call time. A missing name is passed on to
                // GetPropertiesNode's own handling.
                this.Node.GetPropertiesNode(name).Remove();
                trans.EndUpdate();
            }
        }

        /// <summary>
        ///     Calls the <code>Remove</code> method of the node below the cached node.
        /// </summary>
        /// <param name="subNode">
        ///     The sub node to remove.
        /// </param>
        protected void RemoveSubNode([NotNull] IPropertiesNode subNode)
        {
            using (OsTrans trans = new OsTrans(this.Node))
            {
                subNode.Remove();
                trans.EndUpdate();
            }
        }

        #endregion
    }

    /// <summary>
    ///     Base class for collections whose items are models of the sub nodes of a node.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public abstract class CollectionPropertiesNodeModelBase<T> : PropertiesNodeModelBase, IEnumerable<T>, INotifyCollectionChanged
        where T : class
    {
        /// <summary>
        ///     The cached item models.
        /// </summary>
        protected readonly List<T> Cache;

        #region constructors and initializers

        /// <summary>
        ///     Creates a new instance and fills the cache with the sub nodes of <paramref name="node" />.
        /// </summary>
        protected CollectionPropertiesNodeModelBase(IPropertiesNode node, params object[] args)
            : base(node)
        {
            Args = args;
            Cache = new List<T>();
            // UpdateCache is virtual-free, but CreateChildInstance is virtual and runs here during
            // base construction. A derived override therefore runs before the derived constructor
            // body has set its fields.
            UpdateCache(node.Nodes, new List<IPropertiesNode>());
        }

        /// <summary>
        ///     Creates a new instance for the node with the given <paramref name="path" />.
        /// </summary>
        protected CollectionPropertiesNodeModelBase(IPropertiesNode node,
            string path,
            bool raisesPropertyChangedEvents,
            bool updateCache,
            params object[] args) : base(node, path, raisesPropertyChangedEvents)
        {
            Args = args;
            Cache = new List<T>();
            // When updateCache is false, the cache stays empty until a derived constructor or a
            // sub-node change fills it.
            if (updateCache)
                UpdateCache(Node.Nodes, new List<IPropertiesNode>());
        }

        /// <summary>
        ///     Creates a new instance for the node with the given <paramref name="path" /> of the accessor.
        /// </summary>
        protected CollectionPropertiesNodeModelBase(IPropertiesAccessor accessor,
            string path,
            bool raisesPropertyChangedEvents,
            bool updateCache,
            params object[] args) : base(accessor, path, raisesPropertyChangedEvents)
        {
            Args = args;
            Cache = new List<T>();
            // Node can be null here when the path does not resolve in the accessor. The cache is
            // then left empty.
            if (updateCache && Node != null)
                UpdateCache(Node.Nodes, new List<IPropertiesNode>());
        }

        /// <summary>
        ///     Creates a new instance for the node with the given <paramref name="path" /> and fills the cache.
        /// </summary>
        protected CollectionPropertiesNodeModelBase(IPropertiesNode node, string path, params object[] args)
            : this(node, path, true, true, args) {}

        /// <summary>
        ///     Creates a new instance for the node with the given <paramref name="path" /> below the domain object.
        /// </summary>
        protected CollectionPropertiesNodeModelBase(INamedDomainObject domainObject, string path, params object[] args)
            : base(domainObject, path, true)
        {
            Args = args;
            Cache = new List<T>();
            UpdateCache(Node.Nodes, new List<IPropertiesNode>());
        }

        #endregion

        /// <inheritdoc />
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        ///     Gets or sets the extra arguments passed to the constructor of the items.
        /// </summary>
        protected object[] Args { get; set; }

        #region methods

        /// <summary>
        ///     Creates a child node with the specified <paramref name="path" /> below <paramref name="node" />.
        /// </summary>
        /// <returns>The model of the created node.</returns>
        public T AddSubNode(IPropertiesNode node, string path)
        {
            AssertNode();
            IPropertiesNode created = this.PropertiesAccessor.CreateNode(path, node);
            // The cache is updated here directly and not left to the store's change notification.
            // Should that notification also arrive, the duplicate check in UpdateCache keeps the
            // item from being added twice.
            UpdateCache(new List<IPropertiesNode> { created }, null);
            // Cache.Last() is the new item only if UpdateCache appended it. If the created node
            // was already cached, this returns whatever item is last in the cache.
            return Cache.Last();
        }

        /// <summary>
        ///     Creates a child node with the specified <paramref name="path" /> below the cached node.
        /// </summary>
        public T AddSubNode(string path)
        {
            AssertNode();
            return AddSubNode(Node, path);
        }

        /// <summary>
        ///     Adds a sub node with a name, based on the given <paramref name="prefix" />.
        /// </summary>
        public T AddSubNodeWithPrefix(string prefix)
        {
            AssertNode();
            List<string> nameList = new List<string>();
            // The cache is enumerated rather than the store, so names are unique only among cached
            // items.
            foreach (T element in this)
                nameList.Add(SimpleName(CastToNode(element).Node));
            string name = nameList.GetUniqueName(prefix);
            return AddSubNode(name);
        }

        /// <inheritdoc />
        public IEnumerator<T> GetEnumerator()
        {
            return Cache.GetEnumerator();
        }

        /// <summary>
        ///     Gets the item whose node has the given name.
        /// </summary>
        public T GetSubNode(string name)
        {
            return Cache.FirstOrDefault(x => SimpleName(CastToNode(x).Node) == name);
        }

        /// <summary>
        ///     Inserts the sub node with prefix.
        /// </summary>
        public IPropertiesNode InsertSubNodeWithPrefix(string prefix, int index)
        {
            AssertNode();
            List<string> nameList = new List<string>();
            foreach (IPropertiesNode node in this.Node.Nodes)
                nameList.Add(SimpleName(node));
            string name = nameList.GetUniqueName(prefix);
            using (OsTrans trans = new OsTrans(this.Node))
            {
                IPropertiesNode result = this.Node.InsertNode(name, index);
                trans.EndUpdate();
                return result;
            }
        }

        /// <summary>
        ///     Removes the node of the given item.
        /// </summary>
        public void RemoveSubNode(T subNode)
        {
            AssertNode();
            RemoveSubNode(CastToNode(subNode).Node);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        ///     Creates the item model for the given node, passing <see cref="Args" /> to the constructor.
        /// </summary>
        protected virtual T CreateChildInstance(IPropertiesNode propertiesNode)
        {
            // The node always goes first, followed by Args in order. T therefore needs a
            // constructor taking (IPropertiesNode, args...). For example, Args {5, "x"} calls new
            // T(node, 5, "x").
            List<object> arguments = new List<object>(Args);
            arguments.Insert(0, propertiesNode);
            return (T)Activator.CreateInstance(typeof (T), arguments.ToArray());
        }

        /// <inheritdoc />
        protected override void OnObjectSubNodesChanged(List<IPropertiesNode> createdSubNodes,
            List<IPropertiesNode> removedSubNodes)
        {
            UpdateCache(createdSubNodes, removedSubNodes);
        }

        /// <summary>
        ///     Removes the given node and its item.
        /// </summary>
        protected void RemoveSubNode(IPropertiesNode subNode)
        {
            AssertNode();
            using (OsTrans trans = new OsTrans(this.Node))
            {
                subNode.Remove();
                trans.EndUpdate();
            }
            // The cache is updated only after the transaction has ended and the node is gone from
            // the store. If Remove throws, the item stays cached.
            UpdateCache(null, new List<IPropertiesNode> { subNode });
        }

        /// <summary>
        ///     Adds items for the created nodes and drops the items of the removed nodes.
        /// </summary>
        protected void UpdateCache(IEnumerable<IPropertiesNode> createdSubNodes,
            List<IPropertiesNode> removedSubNodes)
        {
            if (removedSubNodes != null)
            {
                List<T> removedItems = Cache.Where(x => removedSubNodes.Contains(CastToNode(x).Node)).ToList();
                // Indices are taken before any item is removed, so each key is the item's position
                // in the unchanged cache.
                Dictionary<int, T> removedIndices = removedItems.ToDictionary(obj => Cache.IndexOf(obj));
                foreach (T element in removedItems)
                    Cache.Remove(element);
                if (CollectionChanged != null)
                {
                    // Remove is raised once per item. A single Add event carries all new items, so
                    // a listener gets one event per removed item but only one event per update.
                    // The last position goes first, so each reported position still holds for a
                    // listener that applies the events one after the other.
                    foreach (KeyValuePair<int, T> pair in removedIndices.OrderByDescending(x => x.Key))
                        CollectionChanged(this,
                            new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, pair.Value, pair.Key));
                }
            }
            if (createdSubNodes != null)
            {
                List<T> addedItems = new List<T>();
                foreach (IPropertiesNode propertiesNode in createdSubNodes)
                {
                    // A node that already has an item is skipped. Nodes reported twice, or nodes
                    // reported again after AddSubNode already cached them, never produce duplicate
                    // items.
                    if (!Cache.Any(x => CastToNode(x).Node == propertiesNode))
                    {
                        T instance = CreateChildInstance(propertiesNode);
                        Cache.Add(instance);
                        addedItems.Add(instance);
                    }
                }
                // The Add event is raised even when addedItems is empty, for example when every
                // created node was already cached.
                if (CollectionChanged != null)
                    CollectionChanged(this,
                        new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedItems));
            }
        }

        /// <summary>
        /// Every item must derive from PropertiesNodeModelBase for the node-based cache to work.
        /// Any other T fails on first use with InvalidOperationException, not at construction.
        /// </summary>
        private static PropertiesNodeModelBase CastToNode(T obj)
        {
            if (obj is PropertiesNodeModelBase casted)
                return casted;
            throw new InvalidOperationException("T has to be castable to node.");
        }

        #endregion
    }

    /// <summary>
    ///     A list of items created from the sub nodes or the property descriptions below a node path.
    /// </summary>
    public class PropertiesNodeList<T> : CollectionPropertiesNodeModelBase<T>, IPropertiesNodeList<T> where T : class
    {
        private readonly Func<IPropertiesNode, T> nodeItemGeneratorCallback;
        private readonly Func<IPropertyDescription, T> propertyItemGeneratorCallback;
        private readonly string prefix;

        /// <summary>
        /// Creates a new instance using the node model
        /// </summary>
        /// <param name="accessor">The properties accessor where the underlying node is.</param>
        /// <param name="nodeItemGeneratorCallback">Callback function to create the sub items as nodes.</param>
        /// <param name="path">The path of the underlying node in the properties node tree.</param>
        public PropertiesNodeList([NotNull] IPropertiesAccessor accessor,
            Func<IPropertiesNode, T> nodeItemGeneratorCallback,
            string path) : this(accessor,
                nodeItemGeneratorCallback,
                path,
                null)
        {
        }

        /// <summary>
        /// Creates a new instance using the node model
        /// </summary>
        /// <param name="accessor">The properties accessor where the underlying node is.</param>
        /// <param name="nodeItemGeneratorCallback">Callback function to create the sub items as nodes.</param>
        /// <param name="path">The path of the underlying node in the tree.</param>
        /// <param name="prefix">The default prefix used for creating new items in the collection.</param>
        public PropertiesNodeList([NotNull] IPropertiesAccessor accessor,
            [CanBeNull] Func<IPropertiesNode, T> nodeItemGeneratorCallback,
            [NotNull] string path,
            [CanBeNull] string prefix) :
                base(accessor, path, false, false)
        {
            // The list node is marked as a node list once. Later constructions find the metadata
            // already set and skip the transaction.
            if (!accessor.ContainsNodeMetadataValue(path, "IsNodeList"))
            {
                using (OsTrans trans = new OsTrans(accessor.Node))
                {
                    accessor.SetNodeMetadataValue(path, "IsNodeList", true);
                    trans.EndUpdate();
                }
            }
            this.nodeItemGeneratorCallback = nodeItemGeneratorCallback;
            this.prefix = prefix;
            // The base constructor ran with updateCache false, because the callback field must be
            // assigned before CreateChildInstance can use it. The cache is filled only after that.
            if (this.Node != null)
                UpdateCache(accessor.GetChildPropertyNodes(path), new List<IPropertiesNode>());
        }

        /// <summary>
        ///     Creates a new instance using the node model
        /// </summary>
        /// <param name="accessor">The properties accessor where the underlying node is.</param>
        /// <param name="propertyItemGeneratorCallback">Callback function to create the sub items as property descriptions.</param>
        /// <param name="path">The path of the underlying node in the properties node tree.</param>
        public PropertiesNodeList([NotNull] IPropertiesAccessor accessor,
            [NotNull] Func<IPropertyDescription, T> propertyItemGeneratorCallback,
            string path) : base(accessor, path, false, false)
        {
            if (propertyItemGeneratorCallback == null)
                throw new ArgumentNullException(nameof(propertyItemGeneratorCallback));
            this.propertyItemGeneratorCallback = propertyItemGeneratorCallback;
            // This overload fills the cache from property descriptions, so items must implement
            // IPropertyModelBase. The node-based CastToNode path is never used for them.
            UpdateCache(accessor.GetPropertyDescriptions(path), new List<IPropertyDescription>());
        }

        /// <summary>
        /// Gets the count of elements in the collection
        /// </summary>
        public int Count => this.Cache.Count;

        /// <summary>
        /// Gets the element at the specified index
        /// </summary>
        /// <param name="index">The index</param>
        public T this[int index] => this.Cache[index];

        /// <summary>
        /// Gets the sub item matching the given name
        /// </summary>
        /// <param name="nodeName">The name of the node</param>
        T IPropertiesNodeList<T>.this[string nodeName] => this.GetSubNode(nodeName);

        /// <summary>
        /// Adds a new item node using the given prefix for creating the name
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// When the ctor which inits the prefix was not used
        /// </exception>
        public T AddNew()
        {
            if (string.IsNullOrEmpty(prefix))
            {
                throw new InvalidOperationException(
                    "No prefix passed in constructor. Use AddNew(string name) instead!");
            }
            return this.AddSubNodeWithPrefix(prefix);
        }

        /// <summary>
        /// Adds a new or gets an existing item node using the given name
        /// </summary>
        /// <param name="name">The item node name</param>
        public T AddNew(string name)
        {
            return AddSubNode(this.PropertiesAccessor.Node, GetFullPath(name));
        }

        /// <summary>
        /// Clears the whole collection
        /// </summary>
        public void Clear()
        {
                                 // Removal runs from the end, so the indices still to visit stay
                                 // valid as items leave the cache.
                                 for (var i = this.Count - 1; i >= 0; i--)
                                 {
                                     this.Remove(this[i]);
                                 }            
        }

        /// <summary>
        /// Ensures that the list node exists.
        /// </summary>
        public void EnsureNode()
        {
            AssertNode();
        }

        /// <summary>
        /// Gets the IPropertiesNode of the list.
        /// </summary>
        public IPropertiesNode GetListNode()
        {
            return this.PropertiesAccessor.GetPropertyNode(NodePath);
        }

        /// <summary>
        /// Removes a node from the collection
        /// </summary>
        /// <param name="item">The item (node) to be removed</param>
        public void Remove(T item)
        {
            this.RemoveSubNode(item);
        }

        protected override T CreateChildInstance(IPropertiesNode propertiesNode)
        {
            // Without a node callback, items are built by reflection through the base constructor
            // convention, which takes the node plus Args.
            if (this.nodeItemGeneratorCallback == null)
                return base.CreateChildInstance(propertiesNode);
            return this.nodeItemGeneratorCallback(propertiesNode);
        }

        /// <summary>
        ///     Adds items for the created property descriptions and drops the items of the removed ones.
        /// </summary>
        protected void UpdateCache([NotNull] IEnumerable<IPropertyDescription> createdSubNodes,
            List<IPropertyDescription> removedSubNodes)
        {
            if (removedSubNodes != null)
            {
                foreach (T element in this.Cache.Where(
                        x => removedSubNodes.Contains(CastToProperty(x).Property)).
                        ToList())
                {
                    this.Cache.Remove(element);
                }
            }
            if (createdSubNodes != null)
            {
                foreach (IPropertyDescription propertyDescription in createdSubNodes)
                {
                    // Descriptions that already have an item are skipped, so repeated updates do
                    // not duplicate items.
                    if (!this.Cache.Any(
                            x => CastToProperty(x).Property == propertyDescription))
                    {
                        // In lists built with the node callback, this field is null. Calling this
                        // overload there throws NullReferenceException.
                        T instance = this.propertyItemGeneratorCallback(propertyDescription);
                        this.Cache.Add(instance);
                    }
                }
            }
        }

        private static IPropertyModelBase CastToProperty(T obj)
        {
            if (obj is IPropertyModelBase casted)
                return casted;
            throw new InvalidOperationException("T has to be cast-able to node.");
        }

        private static IPropertiesNode EnsureChildNode([NotNull] IPropertiesNode node,
            [NotNull] string neededPath)
        {
            if (!node.ContainsNode(neededPath))
            {
                node.CreateNode(neededPath);
            }
            return node;
        }

        private static IPropertiesNode EnsureChildNode([NotNull]IPropertiesAccessor accessor,
            [NotNull]string neededPath)
        {
            if (!accessor.NodeExists(neededPath))
            {
                accessor.CreateNode(neededPath, accessor.Node);
            }
            return accessor.Node;
        }

    }

    /// <summary>
    ///     Used to create lists like <see cref="PropertiesNodeList{T}" />. Uses a callback function to correctly
    ///     initialize the items. E.g. if the items needs extra parameters.
    /// </summary>
    /// <inheritdoc cref="CollectionPropertiesNodeModelBase{T}" />
    public class ExtendedPropertiesList<T> : CollectionPropertiesNodeModelBase<T>,
        IPropertiesList<T>
        where T : class
    {
        private readonly string prefix;

        private readonly Func<IPropertyDescription, string, T> propertyItemGeneratorCallback;

        /// <inheritdoc cref="PropertiesNodeList{T}.PropertiesNodeList(IPropertiesAccessor,Func{IPropertiesNode,T},string)" />
        public ExtendedPropertiesList([NotNull] IPropertiesAccessor accessor,
            [NotNull] Func<IPropertyDescription, string, T> propertyItemGeneratorCallback,
            string path) : this(accessor,
                propertyItemGeneratorCallback,
                path,
                null)
        {
        }

        /// <inheritdoc cref="PropertiesNodeList{T}.PropertiesNodeList(IPropertiesAccessor,Func{IPropertiesNode,T},string,string)" />
        public ExtendedPropertiesList([NotNull] IPropertiesAccessor accessor,
            [NotNull] Func<IPropertyDescription, string, T> propertyItemGeneratorCallback,
            string path,
            [CanBeNull] string prefix) :
                base(accessor, path, false, false)
        {
            if (propertyItemGeneratorCallback == null)
                throw new ArgumentNullException(nameof(propertyItemGeneratorCallback));
            // The metadata is written only when absent, in its own transaction on the accessor's
            // root node.
            if (!accessor.ContainsNodeMetadataValue(path, "IsNodeList"))
                using (OsTrans trans = new OsTrans(accessor.Node))
                {
                    accessor.SetNodeMetadataValue(path, "IsNodeList", true);
                    trans.EndUpdate();
                }

            this.propertyItemGeneratorCallback = propertyItemGeneratorCallback;
            this.prefix = prefix;
            // null is passed for removals, so this call only adds items.
            UpdateCache(accessor.GetPropertyDescriptions(path), null);
        }

        /// <inheritdoc cref="IPropertiesList{T}.Count" />
        public int Count => Cache.Count;

        /// <inheritdoc cref="IPropertiesList{T}.Item(int)" />
        public T this[int index] => Cache[index];

        /// <inheritdoc cref="IPropertiesList{T}.Item(string)" />
        T IPropertiesList<T>.this[string propertyName]
            => Cache.FirstOrDefault(x => CastToProperty(x).Property.SimpleName() == propertyName);

        /// <inheritdoc cref="IPropertiesList{T}.AddNew()" />
        public T AddNew()
        {
            if (String.IsNullOrEmpty(prefix))
                throw new InvalidOperationException(
                    "No prefix passed in constructor. Use AddNew(string name) or call the constructor passing a prefix!");
            List<string> nameList = new List<string>();
            foreach (T element in this)
                nameList.Add(SimpleName(CastToProperty(element).Property));
            // Unlike the node list, this method builds names from the property names in the cache,
            // not from store nodes.
            return AddNew(nameList.GetUniqueName(prefix));
        }

        /// <inheritdoc cref="IPropertiesList{T}.AddNew(string)" />
        public T AddNew([NotNull] string name)
        {
            AssertNode();
            IPropertyDescription description = this.PropertiesAccessor.CreateProperty(GetFullPath(name));
            UpdateCache(new List<IPropertyDescription> { description }, null);
            return Cache.Last();
        }

        /// <inheritdoc cref="IPropertiesList{T}.Clear" />
        public void Clear()
        {
            for (int i = Count - 1; i >= 0; i--)
                Remove(this[i]);
        }

        /// <inheritdoc cref="IPropertiesList{T}.GetListNode" />
        public IPropertiesNode GetListNode()
        {
            return PropertiesAccessor.GetPropertyNode(NodePath);
        }

        /// <inheritdoc cref="IPropertiesList{T}.Remove(T)" />
        public void Remove(T item)
        {
            IPropertyDescription description = CastToProperty(item).Property;
            this.PropertiesAccessor.DeleteProperty(GetFullPath(description.Name));
            // UpdateCache already removes the item. The following Cache.Remove then finds nothing
            // and returns false.
            UpdateCache(null, new List<T> { item });
            Cache.Remove(item);
        }

        /// <summary>
        ///     Adds items for the created property descriptions and drops the removed items.
        /// </summary>
        protected void UpdateCache(IEnumerable<IPropertyDescription> createdSubNodes,
            List<T> removedItems)
        {
            if (removedItems != null)
            {
                foreach (T element in removedItems)
                    Cache.Remove(element);
            }
            if (createdSubNodes != null)
            {
                // Unlike the node list, this has no duplicate check. A description passed in twice
                // produces two items.
                foreach (IPropertyDescription propertyDescription in createdSubNodes)
                {
                      // The callback receives the description's simple name as the second
                      // argument, letting items know their own key.
                      T instance = propertyItemGeneratorCallback(
                        propertyDescription,
                        propertyDescription.SimpleName());
                    Cache.Add(instance);
                }
            }
        }

        private static IPropertyModelBase CastToProperty(T obj)
        {
            if (obj is IPropertyModelBase casted)
                return casted;
            throw new InvalidOperationException("T has to be castable to IPropertyModelBase.");
        }
    }
}
