/*
 * Describes a resource list through two name-pattern strings, a maximum count and the index of the
 * last predefined entry, together with an "Items" composition of IResourceListElement children.
 * The four values are stored as given: nothing in this class keeps MaxCount or
 * LastIndexOfPredefined in a range or relates them to how many items the list holds. Each value
 * passes through three matched paths: SerializationInfo (the serialization constructor and
 * GetObjectData), the store's field reader and writer (OnReading and OnWriting), and SetState when
 * copying. The Create overloads and Clone build new instances through the matching constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Device
{
	/// <summary>
	/// Allgemeine Beschreibung einer Resource-Liste
	/// </summary>
    [Serializable]
    public class ResourceListDescription : NamedDomainObject, IPersistentObject, IResourceListDescription
    {
    	/// <summary>
    	/// Full class name plus assembly suffix, built once and returned by the explicit
    	/// IPersistentObject.TypeInfo property.
    	/// </summary>
    	private static readonly string TypeInfoString = string.Concat(typeof(ResourceListDescription).FullName,
    		", BelneVel.AtomsImpl");
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private string _TargetNamePattern;
    
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private string _DisplayNamePattern;
    
        /// <summary>
        /// An int, so a freshly constructed description holds 0 until a value is assigned or read
        /// from storage.
        /// </summary>
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private int _MaxCount;
    
        /// <summary>
        /// Also starts at 0; it is stored and copied like the other values and read by no code in
        /// this class.
        /// </summary>
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private int _LastIndexOfPredefined;
    
    #region Constructors
    
        public ResourceListDescription()
        {
    	}
    
        public ResourceListDescription(AutomationRoot root, AutomationComposite container, int id, string name, 
            int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }
    
        public ResourceListDescription(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }
    
        public ResourceListDescription(ResourceListDescription original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            SetState(original);
        }
    
        public ResourceListDescription(ResourceListDescription original)
            : base(original)
        {
            SetState(original);
        }
    
        /// <summary>
        /// Strings are read with GetString and the two counts with GetInt32, under the same keys
        /// GetObjectData writes; a type change on either side must be mirrored on the other.
        /// </summary>
        public ResourceListDescription(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _TargetNamePattern = info.GetString("_TargetNamePattern");
            _DisplayNamePattern = info.GetString("_DisplayNamePattern");
            _MaxCount = info.GetInt32("_MaxCount");
            _LastIndexOfPredefined = info.GetInt32("_LastIndexOfPredefined");
        }
    #endregion
    
        public virtual string TargetNamePattern
        {
            get
            {
                return _TargetNamePattern;
            }
            set
            {
                SetField<string>("TargetNamePattern", ref _TargetNamePattern, value);
            }
        }
    
        public virtual string DisplayNamePattern
        {
            get
            {
                return _DisplayNamePattern;
            }
            set
            {
                SetField<string>("DisplayNamePattern", ref _DisplayNamePattern, value);
            }
        }
    
        public virtual int MaxCount
        {
            get
            {
                return _MaxCount;
            }
            set
            {
                SetField<int>("MaxCount", ref _MaxCount, value);
            }
        }
    
        public virtual int LastIndexOfPredefined
        {
            get
            {
                return _LastIndexOfPredefined;
            }
            set
            {
                SetField<int>("LastIndexOfPredefined", ref _LastIndexOfPredefined, value);
            }
        }
    
        /// <summary>
        /// Each read wraps the "Items" composition in a new CompositionList, so two reads never
        /// return the same instance.
        /// </summary>
        public virtual Syritia.ObjectStore.DomainObjects.IDomainObjectList<IResourceListElement> Items
        {
            get
            {
                return new CompositionList<IResourceListElement>(this, "Items");
            }
        }
    
        public override Type InterfaceType
        {
            get
            {
                return typeof(IResourceListDescription);
            }
        }
    
        public override Syritia.Internal.ObjectStore.Model.AutomationObject Clone()
        {
            return new ResourceListDescription(this);
        }
        
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The as cast yields null for an original of another type, which the private overload
            // then dereferences, so original must be a ResourceListDescription.
            SetState(original as ResourceListDescription);
        }
    
        private void SetState(ResourceListDescription original)
        {
            // Each of the four fields is compared first, so OnPropertyChanged fires once for each
            // value that actually changes and not at all when both objects hold the same values.
            if (_TargetNamePattern != original._TargetNamePattern)
            {
                _TargetNamePattern = original._TargetNamePattern;
    			OnPropertyChanged("TargetNamePattern");			
            }
            if (_DisplayNamePattern != original._DisplayNamePattern)
            {
                _DisplayNamePattern = original._DisplayNamePattern;
    			OnPropertyChanged("DisplayNamePattern");			
            }
            if (_MaxCount != original._MaxCount)
            {
                _MaxCount = original._MaxCount;
    			OnPropertyChanged("MaxCount");			
            }
            if (_LastIndexOfPredefined != original._LastIndexOfPredefined)
            {
                _LastIndexOfPredefined = original._LastIndexOfPredefined;
    			OnPropertyChanged("LastIndexOfPredefined");			
            }
        }
    
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, 
            int index, short switches, AutomationComposite parent)
        {
            return new ResourceListDescription(root, container, id, name, index, switches, parent);
        }
    
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // Hard cast: an original of another type throws InvalidCastException.
            return new ResourceListDescription((ResourceListDescription)original, parent, args);
        }
    
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new ResourceListDescription(root, name, args);
        }
    
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_TargetNamePattern", _TargetNamePattern);
            info.AddValue("_DisplayNamePattern", _DisplayNamePattern);
            info.AddValue("_MaxCount", _MaxCount);
            info.AddValue("_LastIndexOfPredefined", _LastIndexOfPredefined);
        }
    
        protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
        {
            base.OnReading(reader);
            _TargetNamePattern = reader.ReadValue<string>("_TargetNamePattern");
            _DisplayNamePattern = reader.ReadValue<string>("_DisplayNamePattern");
            // The generic type arguments here must match the types OnWriting writes: string for
            // the patterns and int for the two counts.
            _MaxCount = reader.ReadValue<int>("_MaxCount");
            _LastIndexOfPredefined = reader.ReadValue<int>("_LastIndexOfPredefined");
        }
    
        protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_TargetNamePattern", _TargetNamePattern);
            writer.Write("_DisplayNamePattern", _DisplayNamePattern);
            writer.Write("_MaxCount", _MaxCount);
            writer.Write("_LastIndexOfPredefined", _LastIndexOfPredefined);
        }    
    	
    	[Syritia.ObjectStore.DomainObjects.KeepImplementation]
    	string Syritia.Internal.ObjectStore.Data.IPersistentObject.TypeInfo
    	{
    		get { return TypeInfoString; }
    	}
    }
}
