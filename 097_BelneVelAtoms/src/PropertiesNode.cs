using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using BelneVel.Atoms.Extensions;

namespace BelneVel.Atoms
{
    /// <summary>
    /// Description of PropertiesNode.
    /// </summary>
    [Serializable]
    public class PropertiesNode : DomainObject, IPersistentObject, IPropertiesNode
    {
        [Persistent] private string _Description;

        /// <summary>
        /// The name placed in TypeInfo is the full type name followed by the implementation
        /// assembly name, which is how a saved object is matched back to this class on load.
        /// </summary>
        [KeepImplementation]
        string IPersistentObject.TypeInfo
        {
            get { return TypeInfoString; }
        }

        /// <summary>
        /// Creates new node.
        /// </summary>
        public IPropertyDescription CreateProperty(string propertyPath)
        {
            return CreateProperty(propertyPath, null);
        }

        /// <summary>
        /// Creates new node and assign given value.
        /// </summary>
        public IPropertyDescription CreateProperty(string propertyPath, object value)
        {
            // The path is split on the platform directory separator, so after normalising, "A/B/c"
            // walks nodes "A" and "B" and then names property "c". Missing nodes on the way are
            // created.
            propertyPath = NamedDomainObject.NormalizePath(propertyPath);
            var strings = propertyPath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            var name = strings.Last();
            strings.RemoveAt(strings.Count - 1);
            IPropertiesNode node = this;
            foreach (var s in strings)
            {
                // Existing nodes are reused by name, so calling this twice with the same path adds
                // no duplicate nodes.
                node = node.Nodes.Contains(s) ? node.Nodes[s] : node.Nodes.Add(ObjectStore.CreateDomainObject(typeof (IPropertiesNode), s) as IPropertiesNode);
            }
            IPropertyDescription prop;
            // An existing property is overwritten in place and keeps its other fields, such as
            // description, unit and meta data. The same description object is returned either way.
            if (node.Properties.Contains(name))
            {
                prop = node.Properties[name];
                prop.Value = value;
            }
            else
            {
                // The value is set before the property is added to the node, so the node never
                // holds a new property without its value.
                prop = (IPropertyDescription)ObjectStore.CreateDomainObject(typeof(IPropertyDescription), name);
                prop.Value = value;
                node.Properties.Add(prop);
            }
            return prop;
        }

        /// <summary>
        /// Sets meta data for this node. This will create new meta data if necessary.
        /// </summary>
        public void SetMetaDataValue<T>(string metaDataName, T value)
        {
            if (!MetaData.Contains(metaDataName))
            {
                // Meta data entries are properties themselves, created lazily by name; the last
                // call wins when the same name is set twice.
                MetaData.Add(ObjectStore.CreateDomainObject<IPropertyDescription>(metaDataName));
            }
            MetaData[metaDataName].Value = value;
        }
        /// <summary>
        /// Retrieves property value. This will be null, if the property doesn't exists.
        /// </summary>
        public T GetValue<T>(string path)
        {
            // A missing path gives default(T), so for a value type such as int this is 0 and not
            // null. A stored value of another type throws on the cast.
            return !ContainsProperty(path) ? default(T) : (T)GetProperty(path).Value;
        }
        /// <summary>
        /// Retrieves property value or default value.
        /// </summary>
        public T GetValue<T>(string path, T defaultValue)
        {
            // An existing property whose value is null still returns null (or throws for a value
            // type) and not the default value, because only the path is checked.
            return !ContainsProperty(path) ? defaultValue : (T)GetProperty(path).Value;
        }

        /// <summary>
        /// Returns the property description with specified node path. This will null if node doesn't contains specified property path.
        /// </summary>
        /// <returns>Property description; null if property path doesn't exists.</returns>
        public IPropertyDescription GetPropertyDescription(string propertyPath)
        {
            // This follows the same path rules as CreateProperty but never creates anything. Any
            // missing node or property on the way gives null.
            propertyPath = NamedDomainObject.NormalizePath(propertyPath);
            var strings = propertyPath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            var name = strings.Last();
            strings.RemoveAt(strings.Count - 1);
            var node = this;
            foreach (var s in strings)
            {
                if (node == null)
                {
                    return null;
                }
                if (!node.ContainsNode(s))
                {
                    return null;
                }
                // GetPropertiesNode expects a single name here, not a path. The check just above
                // has already shown that the child exists.
                node = (PropertiesNode)node.GetPropertiesNode(s);
            }
            return node != null && node.Properties.Contains(name) ? node.Properties[name] : null;
        }

        /// <summary>
        /// Checks, whether this contains given node path.
        /// </summary>
        public bool ContainsNode(string nodePath)
        {
            // Every segment, including the last, must be a child node. A path that ends in a
            // property name gives false.
            nodePath = NamedDomainObject.NormalizePath(nodePath);
            var splittedPath = nodePath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            IPropertiesNode current = this;
            foreach (var path in splittedPath)
            {
                if (!current.Nodes.Contains(path))
                {
                    return false;
                }
                current = current.Nodes[path];
            }
            return true;
        }

        /// <summary>
        /// Sets value onto property. If the path doesn't exists, it will be
        /// created.
        /// </summary>
        public IPropertyDescription SetValue(string path, object value)
        {
            // ContainsProperty is checked first so that an existing description is updated in
            // place. Otherwise CreateProperty builds the missing nodes and the property.
            IPropertyDescription desc;
            if (ContainsProperty(path))
            {
                desc = GetPropertyDescription(path);
                desc.Value = value;
            }
            else
            {
                desc = CreateProperty(path, value);
            }
            return desc;
        }

        /// <summary>
        /// Checks, whether this node contains given meta data name.
        /// </summary>
        public bool ContainsMetaData(string metaDataName)
        {
            return MetaData.Contains(metaDataName);
        }

        /// <summary>
        /// Retrieves node from given path.
        /// </summary>
        public IPropertiesNode GetNode(string path)
        {
            // This returns null on the first missing segment and creates nothing. Use CreateNode
            // when the nodes must exist.
            path = NamedDomainObject.NormalizePath(path);
            var splittedPath = path.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            var current = this;
            foreach(var s in splittedPath)
            {
                if(!current.Nodes.Contains(s))
                {
                    return null;
                }
                current = (PropertiesNode)current.Nodes[s];
            }
            return current;
        }

        /// <summary>
        /// Returns meta object with specified name.
        /// </summary>
        /// <typeparam name="T"> Type of returned value </typeparam>
        public T GetMetaDataValue<T>(string metaDataName)
        {
            // This throws if the name is missing; check with ContainsMetaData first.
            return (T)MetaData[metaDataName].Value;
        }

        /// <summary>
        /// Creates new node on given path. If some nodes doesn't exists, then these
        /// nodes will be created.
        /// </summary>
        public IPropertiesNode CreateNode(string path)
        {
            path = NamedDomainObject.NormalizePath(path);
            var splittedPath = path.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            PropertiesNode current = this;
            foreach(var p in splittedPath)
            {
                IDomainObjectList<IPropertiesNode> nodes = current.Nodes;
                // Like mkdir -p: existing nodes along the path are kept and only the missing ones
                // are added, so the call can be repeated.
                current = nodes.Contains(p) ? (PropertiesNode)nodes[p] : (PropertiesNode)nodes.Add(ObjectStore.CreateDomainObject<IPropertiesNode>(p));
            }
            return current;
        }

        /// <summary>
        /// Checks, whether the propertiesNode reached by given path contains given property path.
        /// </summary>
        public bool ContainsPropertyDescription(string propertyPath)
        {
            propertyPath = NamedDomainObject.NormalizePath(propertyPath);
            var strings = propertyPath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
            var name = strings.Last();
            strings.RemoveAt(strings.Count - 1);
            var node = this;
            foreach (var s in strings)
            {
                if (!node.Nodes.Contains(s))
                {
                    return false;
                }
                node = (PropertiesNode)node.Nodes[s];
            }
            return node.Properties.Contains(name);
        }

        /// <summary>
        /// Gets node on specified path
        /// </summary>
        public IPropertiesNode GetPropertiesNode(string nodePath)
        {
            return Nodes[nodePath];
        }

        /// <summary>
        /// Inserts a new node with given name at given index.
        /// </summary>
        public IPropertiesNode InsertNode(string name, int index)
        {
            // The name is not checked, so a node with a name that already exists can be inserted
            // at the given index.
            return Nodes.Insert(index, ObjectStore.CreateDomainObject<IPropertiesNode>(name));
        }

        /// <summary>
        /// Creates a new instance of this type for persistency.
        /// </summary>
        public PropertiesNode()
        {
        }

        /// <summary>
        /// Persistency constructor.
        /// </summary>
        public PropertiesNode(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        :
        base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initialisation constructor.
        /// </summary>
        public PropertiesNode(AutomationRoot root, string name, InitializeArgs args)
        :
        base(root, name, args)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public PropertiesNode(PropertiesNode original, AutomationComposite parent, CopyArguments args)
        :
        base(original, parent, args)
        {
            // The base copy runs first. SetState then copies the description and raises a change
            // notification only when it differs.
            SetState(original);
        }

        /// <summary>
        /// Never use this.
        /// </summary>
        public PropertiesNode(PropertiesNode original)
        :
        base(original)
        {
            SetState(original);
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        public PropertiesNode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        :
        base(info, context)
        {
            _Description = info.GetString("_Description");
        }

        /// <summary>
        /// List of all associated access rights.
        /// </summary>
        [System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IAccessRight> AccessRights
        {
            // Each get returns a new list view bound to the "AccessRights" role of this object;
            // the items are stored by the base object, not in the view.
            get { return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IAccessRight>(this, "AccessRights"); }
        }

        /// <summary>
        /// Contains the name for visualisation in HMI.
        /// </summary>
        [Syritia.ObjectStore.DefaultName] 
        public virtual string DisplayName
        {
            get { return GetVirtualProperty<string>("DisplayName"); }
            set { SetVirtualProperty<string>("DisplayName", value); }
        }

        /// <summary>
        /// Comments for property
        /// </summary>
        public virtual string Description
        {
            get { return _Description; }
            set { SetField<string>("Description", ref _Description, value); }
        }

        /// <summary>
        /// Contains all subordinate configuration nodes / groups.
        /// </summary>
        [System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IPropertiesNode> Nodes
        {
            get { return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IPropertiesNode>(this, "Nodes"); }
        }

        /// <summary>
        /// Contains all subordinate properties.
        /// </summary>
        [System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IPropertyDescription> Properties
        {
            get { return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IPropertyDescription>(this, "Properties"); }
        }

        /// <summary>
        /// Contains all subordinate meta data.
        /// </summary>
        [System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IPropertyDescription> MetaData
        {
            get { return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IPropertyDescription>(this, "MetaData"); }
        }

        public override Type InterfaceType
        {
            get { return typeof(IPropertiesNode); }
        }

        public override AutomationObject Clone()
        {
            return new PropertiesNode(this);
        }

        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            SetState(original as PropertiesNode);
        }

        private void SetState(PropertiesNode original)
        {
            if (_Description != original._Description)
            {
                _Description = original._Description;
                OnPropertyChanged("Description");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new PropertiesNode(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            return new PropertiesNode((PropertiesNode)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new PropertiesNode(root, name, args);
        }

        /// <summary>
        /// This must stay in step with the assembly the persisted type is loaded from, or saved
        /// nodes cannot be read back.
        /// </summary>
        private static readonly string TypeInfoString = typeof(PropertiesNode).FullName + ", " + "BelneVel.AtomsImpl";

        /// <summary>
        /// The keys written here must match those read in the serialization constructor, and the
        /// same holds for OnReading and OnWriting.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_Description", _Description);
        }

        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            _Description = reader.ReadValue<string>("_Description");
        }

        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_Description", _Description);
        }
    }
}
