///
/// File: TemplateDescription.cs
/// Summary: The implementation of the TemplateDescription class.
///
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;

using Syritia.Atom;
using Syritia.ObjectStore.DomainObjects;


namespace BelneVel.Atoms.Device
{
    /// <summary>
    /// Template of a controller. Used to create controllers with correct signals etc.
    /// </summary>
    /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription"]'/>
    [Serializable]
    //
    // DO NOT MANUALLY CHANGE THIS FILE, IT IS GENERATED AUTOMATICALLY AND 
    // ANY CHANGES MADE MANUALLY WILL LIKELY BE OVERWRITTEN.
    //
    // You may implement your own functionality in the partial class: 
    //     BelneVel.Atoms.Device.TemplateDescription
    //
    public class TemplateDescription : NamedDomainModule, ITemplateDescription, IPersistentObject
    {
        #region Construction and destruction
        /// <summary>
        /// Creates a new instance of the TemplateDescription class.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.TemplateDescription"]'/>
        public TemplateDescription() : base()
        {
        }
        /// <summary>
        /// Creates a new instance of the TemplateDescription class.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.TemplateDescription1"]'/>
        public TemplateDescription(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) :
            base(root, container, id, name, index, switches, parent)
        {
        }
        /// <summary>
        /// Creates a new instance of the TemplateDescription class.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.TemplateDescription2"]'/>
        public TemplateDescription(AutomationRoot root, string name, InitializeArgs args) :
            base(root, name, args)
        {
        }
        /// <summary>
        /// Initializes a new instance of the TemplateDescription class.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.TemplateDescription3"]'/>
        public TemplateDescription(TemplateDescription original, AutomationComposite parent, CopyArguments args) :
            base(original, parent, args)
        {
            // The manifest is cloned after the base copy and not shared with the original.
            SetState(original);
        }
        /// <summary>
        /// Initializes a new instance of the TemplateDescription class.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.TemplateDescriptionCC"]'/>
        public TemplateDescription(TemplateDescription original) :
            base(original)
        {
            SetState(original);
        }
        /// <summary>
        /// Initializes a new instance of the TemplateDescription class.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.TemplateDescriptionCS"]'/>
        public TemplateDescription(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // The key must match GetObjectData, where the manifest is stored under a declared type
            // of object.
            _Manifest = (TemplateManifest)info.GetValue("_Manifest", typeof(TemplateManifest));
        }
        #endregion
        #region Methods, properties and events

        /// <summary>
        /// Gets or sets the Manifest associated with this TemplateDescription.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.Manifest"]'/>
        [DebuggerSymbol(Description="Gets or sets the Manifest associated with this TemplateDescription.")]
        public virtual TemplateManifest Manifest
        {
            get
            {
                // Reads through GetField, not straight from the field, unlike the scalar getters
                // in the other types.
                return GetField<TemplateManifest>(_Manifest);
            }
            set
            {
                SetField<TemplateManifest>("Manifest", ref _Manifest, value);
            }
        }

        /// <summary>
        /// Gets the Files associated with this TemplateDescription.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.Files"]'/>
        [DebuggerSymbol(Description="Gets the Files associated with this TemplateDescription.")]
        public virtual IDomainObjectList<IExternalFile> Files
        {
            get
            {
                // Files are owned children kept under the name "Files", so copying or deleting the
                // template carries them along.
                return new CompositionList<IExternalFile>(this, "Files");
            }
        }
        /// <summary>
        /// Built once per type as "full type name, assembly name" and used as the persisted type
        /// name.
        /// </summary>
        static readonly string TypeInfoString = typeof(TemplateDescription).FullName + ", " + typeof(TemplateDescription).Assembly.GetName().Name;
        [KeepImplementation]
        string IPersistentObject.TypeInfo
        {
            get { return TypeInfoString; }
        }
        /// <summary>
        /// Gets the interface type corresponding to this AutomationObject.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.InterfaceType"]'/>
        [DebuggerSymbol(Description="Gets the interface type corresponding to this AutomationObject.")]
        public override Type InterfaceType { get { return typeof(ITemplateDescription); } }
        /// <summary>
        /// Creates an exact copy of this TemplateDescription.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.Clone"]'/>
        [DebuggerSymbol(Description="Creates an exact copy of this TemplateDescription.")]
        public override AutomationObject Clone()
        {
            return new TemplateDescription(this);
        }
        #endregion

        #region Implementation

        #region Object creation methods
        /// <summary>
        /// Creates a new object but not of this actual type.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.Create"]'/>
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
        {
            return new TemplateDescription(root, container, id, name, index, switches, parent);
        }

        /// <summary>
        /// Creates an exact copy of an object but not of this actual type.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.Create1"]'/>
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            return new TemplateDescription((TemplateDescription)original, parent, args);
        }
        /// <summary>
        /// Creates a new object but not of this actual type.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.Create2"]'/>
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new TemplateDescription(root, name, args);
        }
        #endregion
        #region Serialization methods
        /// <summary>
        /// Returns data necessary to serialize attribute values.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.GetObjectData"]'/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Declared as object, so the runtime type of the manifest is written to the stream.
            info.AddValue("_Manifest", _Manifest, typeof(object));
        }
        #endregion
        #region Reading and writing
        /// <summary>
        /// Called after all attributes and associations have been read with this object
        /// being current.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.OnReading"]'/>
        protected override void OnReading(IFieldReader reader)
        {
            base.OnReading(reader);
            _Manifest = reader.ReadValue<TemplateManifest>("_Manifest");
        }
        /// <summary>
        /// Called before any attributes or associations have been written with this
        /// object being current.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.OnWriting"]'/>
        protected override void OnWriting(IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_Manifest", _Manifest);
        }
        #endregion
        #region Copy methods
        /// <summary>
        /// Copies the state information from an original object.
        /// </summary>
        /// <include file='TemplateDescription.cs.doc' path='atoms/cs/doc[@for="TemplateDescription.SetState"]'/>
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // A non-TemplateDescription original turns into null here, which the private overload
            // does not allow.
            SetState(original as TemplateDescription);
        }

        private void SetState(TemplateDescription original)
        {
            // This is a reference comparison, so a copy taken from a different instance always
            // clones the manifest again.
            if (_Manifest != original._Manifest)
            {
                // CloneField gives the copy a manifest of its own, so later edits to one template
                // do not show in the other.
                _Manifest = CloneField<TemplateManifest>(original._Manifest);
                OnPropertyChanged("Manifest");
            }
        }
        #endregion

        #region Attribute fields
        [Persistent]
        private TemplateManifest _Manifest;

        #endregion
        #endregion
    }
}
