/*
 * Stores one named property with a description, unit and untyped value, plus a MetaData
 * composition whose entries are themselves property descriptions looked up by name.
 * SetMetaDataValue and CreateMetaData both add a missing entry and then set its value, so a name
 * is never added twice by these methods; GetMetaDataValue reads it back with a cast. Copying goes
 * through SetState, which copies the three fields and raises a change event for each one that
 * differs. The fields are saved through two paths, GetObjectData with the serialization
 * constructor and OnWriting with OnReading, which must use the same keys.
 */
using System;

using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using BelneVel.Atoms.Extensions;

namespace BelneVel.Atoms
{
    /// <summary>
    /// Description of PropertyDescription.
    /// </summary>
    [Serializable]
    public class PropertyDescription : DomainObject, IPersistentObject, IPropertyDescription
    {
        [Persistent] private string _Description;
        [Persistent] private string _Unit;
        /// <summary>
        /// Stored as object, so any type can be held and callers must cast when reading it back.
        /// </summary>
        [Persistent] private object _Value;

        [KeepImplementation]
        string IPersistentObject.TypeInfo
        {
            get { return TypeInfoString; }
        }

        /// <summary>
        /// Checks, whether this node contains given meta data name.
        /// </summary>
        public bool ContainsMetaData(string metaDataName)
        {
            return MetaData.Contains(metaDataName);
        }

        /// <summary>
        /// Sets meta data for this property. This will create new meta data if necessary.
        /// </summary>
        public void SetMetaDataValue<T>(string metaDataName, T value)
        {
            // Create-if-missing: on an empty MetaData, SetMetaDataValue("Min", 5) adds an entry
            // named "Min" and sets its Value to a boxed 5; a later call with 7 reuses that entry.
            if (!MetaData.Contains(metaDataName))
            {
                MetaData.Add(ObjectStore.CreateDomainObject<IPropertyDescription>(metaDataName));
            }
            MetaData[metaDataName].Value = value;
        }

        /// <summary>
        /// Creates new meta data with given name and value
        /// </summary>
        public void CreateMetaData(string metaDataName, object value)
        {
            IPropertyDescription pd;
            if (MetaData.Contains(metaDataName))
            {
                pd = MetaData[metaDataName];
            }
            else
            {
                // Uses the entry returned by Add instead of looking the name up again; apart from
                // that it behaves like SetMetaDataValue.
                pd = MetaData.Add(ObjectStore.CreateDomainObject<IPropertyDescription>(metaDataName));
            }
            pd.Value = value;
        }

        /// <summary>
        /// Returns meta object with specified name.
        /// </summary>
        /// <typeparam name="T"> Type of returned value </typeparam>
        public T GetMetaDataValue<T>(string metaDataName)
        {
            // The cast unboxes the stored value, so T must match its runtime type: a stored int
            // read as long throws InvalidCastException.
            return (T)MetaData[metaDataName].Value;
        }

        /// <summary>
        /// Creates a new instance of this type for persistency.
        /// </summary>
        public PropertyDescription()
        {
        }

        /// <summary>
        /// Persistency constructor.
        /// </summary>
        public PropertyDescription(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        :
        base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initialisation constructor.
        /// </summary>
        public PropertyDescription(AutomationRoot root, string name, InitializeArgs args)
        :
        base(root, name, args)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public PropertyDescription(PropertyDescription original, AutomationComposite parent, CopyArguments args)
        :
        base(original, parent, args)
        {
            // Resolves to the private SetState(PropertyDescription), so only this class's three
            // fields are copied here.
            SetState(original);
        }

        /// <summary>
        /// Never use this.
        /// </summary>
        public PropertyDescription(PropertyDescription original)
        :
        base(original)
        {
            SetState(original);
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        public PropertyDescription(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        :
        base(info, context)
        {
            _Description = info.GetString("_Description");
            _Unit = info.GetString("_Unit");
            // Keys must match those written in GetObjectData.
            _Value = info.GetValue("_Value", typeof(object));
        }

        /// <summary>
        /// List of all associated access rights.
        /// </summary>
        [System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IAccessRight> AccessRights
        {
            // A new wrapper over the "AccessRights" composition is created on every access.
            get { return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IAccessRight>(this, "AccessRights"); }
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
        /// Contains all subordinate meta data.
        /// </summary>
        [System.ComponentModel.Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual IDomainObjectList<IPropertyDescription> MetaData
        {
            get { return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IPropertyDescription>(this, "MetaData"); }
        }

        /// <summary>
        /// Unit of value
        /// </summary>
        public virtual string Unit
        {
            get { return _Unit; }
            set { SetField<string>("Unit", ref _Unit, value); }
        }

        /// <summary>
        /// Value of property.
        /// </summary>
        public virtual object Value
        {
            // The value is passed through GetField instead of returning the field directly.
            get { return GetField<object>(_Value); }
            set { SetField<object>("Value", ref _Value, value); }
        }

        public override Type InterfaceType
        {
            get { return typeof(IPropertyDescription); }
        }

        public override AutomationObject Clone()
        {
            return new PropertyDescription(this);
        }

        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The original must be a PropertyDescription; otherwise the `as` gives null and the
            // overload below throws on field access.
            SetState(original as PropertyDescription);
        }

        private void SetState(PropertyDescription original)
        {
            // Declared as string, these comparisons check text, so equal descriptions or units
            // raise no event.
            if (_Description != original._Description)
            {
                _Description = original._Description;
                OnPropertyChanged("Description");
            }
            if (_Unit != original._Unit)
            {
                _Unit = original._Unit;
                OnPropertyChanged("Unit");
            }
            // Both operands are object, so != compares references: a boxed 5 and a separately
            // boxed 5 count as different and still trigger a copy and a "Value" event.
            if (_Value != original._Value)
            {
                // CloneField produces the copy rather than sharing the original's value object.
                _Value = CloneField<object>(original._Value);
                OnPropertyChanged("Value");
            }
        }

        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new PropertyDescription(root, container, id, name, index, switches, parent);
        }

        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            return new PropertyDescription((PropertyDescription)original, parent, args);
        }

        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new PropertyDescription(root, name, args);
        }

        private static readonly string TypeInfoString = typeof(PropertyDescription).FullName + ", " + "BelneVel.AtomsImpl";

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data is written first; the object-typed entry needs a runtime value the
            // serializer can handle.
            base.GetObjectData(info, context);
            info.AddValue("_Description", _Description);
            info.AddValue("_Unit", _Unit);
            info.AddValue("_Value", _Value, typeof(object));
        }

        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            _Description = reader.ReadValue<string>("_Description");
            _Unit = reader.ReadValue<string>("_Unit");
            // Reads the same keys, in the same order, that OnWriting writes.
            _Value = reader.ReadValue<object>("_Value");
        }

        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_Description", _Description);
            writer.Write("_Unit", _Unit);
            // The value is written as an untyped object; OnReading reads it back with
            // ReadValue<object>.
            writer.Write("_Value", _Value);
        }
    }
}
