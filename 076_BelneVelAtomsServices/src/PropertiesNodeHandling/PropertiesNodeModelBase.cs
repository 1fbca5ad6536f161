using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

using JetBrains.Annotations;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.AtomsServices.PropertiesNodeHandling
{
    /// <summary>
    ///     Base class of models that keep their values as properties of a node of a properties tree.
    ///     A model property X is stored in the property "X" of <see cref="Node" />.
    /// </summary>
    public abstract class PropertiesNodeModelBase : INotifyPropertyChanged
    {
        private readonly bool raisesPropertyChangedEvents;

        private List<IPropertiesNode> knownSubNodes;

        private IPropertiesNode node;

        #region constructors and initializers

        /// <summary>
        ///     Creates a model of the given <paramref name="node" />.
        /// </summary>
        protected PropertiesNodeModelBase([NotNull] IPropertiesNode node)
            : this(new PropertiesAccessor(node, node.GetService<IObjectStore>()), null, true) {}

        /// <summary>
        ///     Creates a model of the node at <paramref name="path" /> below <paramref name="node" />.
        /// </summary>
        protected PropertiesNodeModelBase([NotNull] IPropertiesNode node, [NotNull] string path, bool raisesPropertyChangedEvents)
            : this(new PropertiesAccessor(node, node.GetService<IObjectStore>()), path, raisesPropertyChangedEvents) {}

        /// <summary>
        ///     Creates a model of the node at <paramref name="path" /> below the properties root of <paramref name="domainObject" />.
        /// </summary>
        protected PropertiesNodeModelBase([NotNull] INamedDomainObject domainObject, [NotNull] string path, bool raisesPropertyChangedEvents)
            : this(new PropertiesAccessor(domainObject, domainObject.GetService<IObjectStore>()), path, raisesPropertyChangedEvents) {}

        /// <summary>
        ///     Creates a model of the root node of the <paramref name="accessor" />.
        /// </summary>
        protected PropertiesNodeModelBase([NotNull] IPropertiesAccessor accessor, bool raisesPropertyChangedEvents)
            : this(accessor, null, raisesPropertyChangedEvents) {}

        /// <summary>
        ///     Creates a model of the node at <paramref name="path" /> of the <paramref name="accessor" />; the node
        ///     may not exist yet (see <see cref="AssertNode" />).
        /// </summary>
        protected PropertiesNodeModelBase([NotNull] IPropertiesAccessor accessor, string path, bool raisesPropertyChangedEvents)
        {
            this.PropertiesAccessor = accessor ?? throw new ArgumentNullException(nameof(accessor));
            this.NodePath = path;
            this.raisesPropertyChangedEvents = raisesPropertyChangedEvents;
            this.SetNode(string.IsNullOrEmpty(path) ? accessor.Node : accessor.GetPropertyNode(path));
        }

        #endregion

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Gets the node holding the values; null while the node at <see cref="NodePath" /> does not exist.
        /// </summary>
        public IPropertiesNode Node => this.node;

        /// <summary>
        ///     Gets the path of <see cref="Node" /> relative to the root of <see cref="PropertiesAccessor" />.
        /// </summary>
        protected string NodePath { get; }

        /// <summary>
        ///     Gets the accessor of the properties tree.
        /// </summary>
        protected IPropertiesAccessor PropertiesAccessor { get; }

        /// <summary>
        ///     Gives the name of a node or property without its path.
        /// </summary>
        protected static string SimpleName(IDomainObject domainObject)
        {
            return domainObject?.Name;
        }

        /// <summary>
        ///     Creates the node at <see cref="NodePath" /> if it does not exist yet.
        /// </summary>
        protected void AssertNode()
        {
            if (this.node != null)
                return;
            if (string.IsNullOrEmpty(this.NodePath))
                throw new InvalidOperationException("The model has no node.");
            this.SetNode(this.PropertiesAccessor.CreateNode(this.NodePath));
        }

        /// <summary>
        ///     Gives the path of the child <paramref name="name" /> of <see cref="Node" />, relative to the accessor root.
        /// </summary>
        protected string GetFullPath(string name)
        {
            return string.IsNullOrEmpty(this.NodePath) ? name : this.NodePath + "/" + name;
        }

        /// <summary>
        ///     Reads the value stored for the model property named by <paramref name="property" />;
        ///     default(T) when it is not stored.
        /// </summary>
        protected T GetProperty<T>(Expression<Func<T>> property)
        {
            if (this.node == null)
                return default(T);
            return this.PropertiesAccessor.GetPropertyValue<T>(GetPropertyName(property), this.node);
        }

        /// <summary>
        ///     Stores the value of the model property named by <paramref name="property" /> and raises
        ///     <see cref="PropertyChanged" /> when it changed.
        /// </summary>
        protected void SetProperty<T>(Expression<Func<T>> property, T value)
        {
            this.AssertNode();
            string name = GetPropertyName(property);
            bool changed = !Equals(this.PropertiesAccessor.GetPropertyValue<T>(name, this.node), value)
                           || !this.PropertiesAccessor.PropertyExists(name, this.node);
            this.PropertiesAccessor.SetPropertyValue(name, value, this.node);
            if (changed)
                this.OnPropertyChanged(name);
        }

        /// <summary>
        ///     Raises <see cref="PropertyChanged" /> if the model raises property changed events.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.raisesPropertyChangedEvents)
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        ///     Called when child nodes were added to or removed from <see cref="Node" />.
        /// </summary>
        protected virtual void OnObjectSubNodesChanged(List<IPropertiesNode> createdSubNodes, List<IPropertiesNode> removedSubNodes) {}

        private static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            if (property.Body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("The expression must name a property.", nameof(property));
        }

        private void SetNode(IPropertiesNode newNode)
        {
            this.node = newNode;
            if (newNode == null || !this.raisesPropertyChangedEvents)
                return;
            this.knownSubNodes = newNode.Nodes.ToList();
            newNode.Nodes.ListChanged += this.OnNodesListChanged;
        }

        private void OnNodesListChanged(object sender, ListChangedEventArgs e)
        {
            List<IPropertiesNode> current = this.node.Nodes.ToList();
            List<IPropertiesNode> created = current.Except(this.knownSubNodes).ToList();
            List<IPropertiesNode> removed = this.knownSubNodes.Except(current).ToList();
            this.knownSubNodes = current;
            if (created.Count > 0 || removed.Count > 0)
                this.OnObjectSubNodesChanged(created, removed);
        }
    }
}
