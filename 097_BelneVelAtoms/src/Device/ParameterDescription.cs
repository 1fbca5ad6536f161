/*
 * Holds a parameter's up and down delay strings and composes one domain property ("Parameter")
 * with one signal declaration ("Signal"), keeping the property's value type in step with the
 * signal's IEC type. The initializing constructor declares both compositions and then runs
 * UpdateParameterFromIOSignal, and the Parameter and Signal setters run it again after each
 * assignment. The two delay strings travel through three matched paths: SerializationInfo
 * (serialization constructor and GetObjectData), the store's field reader and writer (OnReading
 * and OnWriting), and SetState when copying. DisplayName reads the parameter's default name but
 * writes to the parent and the signal.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.ComponentModel;
using Syritia.Atom;
using Syritia.ObjectStore;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Device
{
	/// <summary>
	/// Beschreibt einen übergebenen Parameter
	/// </summary>
    [Serializable]
    public class ParameterDescription : NamedDomainObject, IPersistentObject, IParameterDescription
    {
    	/// <summary>
    	/// Built once for the type from its full class name plus an assembly suffix, giving
    	/// "BelneVel.Atoms.Device.ParameterDescription, BelneVel.AtomsImpl", and returned by the
    	/// explicit IPersistentObject.TypeInfo property.
    	/// </summary>
    	private static readonly string TypeInfoString = string.Concat(typeof(ParameterDescription).FullName, 
    		", BelneVel.AtomsImpl");
        /// <summary>
        /// The key "_UpDelay" appears in the serialization constructor, GetObjectData, OnReading
        /// and OnWriting, and the field is copied in SetState; adding or renaming a persistent
        /// field means changing all five places together.
        /// </summary>
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private string _UpDelay;
    
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private string _DownDelay;
    
    #region Constructors
    
        public ParameterDescription()
        {
    	}
    
        public ParameterDescription(AutomationRoot root, AutomationComposite container, int id, string name, 
            int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }
    
        public ParameterDescription(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
    		// These names must match the strings the Parameter and Signal accessors pass to
    		// GetComposition and SetComposition.
    		InitializeComposition("Parameter", typeof(Syritia.ObjectStore.DomainObjects.IDomainProperty), 1);
    		InitializeComposition("Signal", typeof(ISignalDeclaration), 1);
            // Runs after both declarations; while either composition is still empty it returns at
            // its null check without changing anything.
            UpdateParameterFromIOSignal();
        }
    
        public ParameterDescription(ParameterDescription original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            // The base constructor copies the inherited state, then SetState copies the two delay
            // strings.
            SetState(original);
        }
    
        public ParameterDescription(ParameterDescription original)
            : base(original)
        {
            SetState(original);
        }
    
        public ParameterDescription(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _UpDelay = info.GetString("_UpDelay");
            _DownDelay = info.GetString("_DownDelay");
        }
    #endregion
    
        public virtual string UpDelay
        {
            get
            {
                return _UpDelay;
            }
            set
            {
                // SetField receives the public property name, not the "_UpDelay" storage key,
                // together with the backing field by reference.
                SetField<string>("UpDelay", ref _UpDelay, value);
            }
        }
    
        public virtual string DownDelay
        {
            get
            {
                return _DownDelay;
            }
            set
            {
                SetField<string>("DownDelay", ref _DownDelay, value);
            }
        }
    
        public virtual Syritia.ObjectStore.DomainObjects.IDomainProperty Parameter
        {
            get
            {
                return GetComposition<Syritia.ObjectStore.DomainObjects.IDomainProperty>("Parameter");
            }
            set
            {
                SetComposition<Syritia.ObjectStore.DomainObjects.IDomainProperty>("Parameter", value);
                // Retypes the newly assigned property from the current signal; assigning null
                // makes the update return early.
                UpdateParameterFromIOSignal();
            }
        }
    
        public virtual ISignalDeclaration Signal
        {
            get
            {
                return GetComposition<ISignalDeclaration>("Signal");
            }
            set
            {
                SetComposition<ISignalDeclaration>("Signal", value);
                // Changing the signal retypes the current parameter; if a signal is set while
                // Parameter is null, the update does nothing.
                UpdateParameterFromIOSignal();
            }
        }

    	/// <summary>
    	/// CompositionEditor is registered as the design-time editor for this list; each read
    	/// builds a new CompositionList over "ParameterProperties", so two reads never return the
    	/// same instance.
    	/// </summary>
    	[Editor(typeof(Syritia.ObjectStore.DomainObjects.CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual Syritia.ObjectStore.DomainObjects.IDomainObjectList<Syritia.ObjectStore.DomainObjects.IDomainProperty> ParameterProperties
        {
            get
            {
                return new CompositionList<Syritia.ObjectStore.DomainObjects.IDomainProperty>(this, "ParameterProperties");
            }
        }
    
        public override Type InterfaceType
        {
            get
            {
                return typeof(IParameterDescription);
            }
        }
    
        public override Syritia.Internal.ObjectStore.Model.AutomationObject Clone()
        {
            return new ParameterDescription(this);
        }
        
        protected override void SetState(AutomationObject original)
        {
            // Base state is copied first; the as cast yields null for an original of another type,
            // and the private overload dereferences it, so original must be a
            // ParameterDescription.
            base.SetState(original);
            SetState(original as ParameterDescription);
        }
    
        private void SetState(ParameterDescription original)
        {
            // Comparing first means OnPropertyChanged fires only for a delay that actually
            // differs; copying from an object with equal delays raises no notification.
            if (_UpDelay != original._UpDelay)
            {
                _UpDelay = original._UpDelay;
    			OnPropertyChanged("UpDelay");			
            }
            if (_DownDelay != original._DownDelay)
            {
                _DownDelay = original._DownDelay;
    			OnPropertyChanged("DownDelay");			
            }
        }
    
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, 
            int index, short switches, AutomationComposite parent)
        {
            return new ParameterDescription(root, container, id, name, index, switches, parent);
        }
    
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // Hard cast: an original of another type throws InvalidCastException.
            return new ParameterDescription((ParameterDescription)original, parent, args);
        }
    
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new ParameterDescription(root, name, args);
        }
    
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_UpDelay", _UpDelay);
            info.AddValue("_DownDelay", _DownDelay);
        }
    
        protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
        {
            base.OnReading(reader);
            _UpDelay = reader.ReadValue<string>("_UpDelay");
            _DownDelay = reader.ReadValue<string>("_DownDelay");
        }
    
        protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_UpDelay", _UpDelay);
            writer.Write("_DownDelay", _DownDelay);
        }    

    	[DefaultName]
    	[Localizable(false)] // DisplayName shows the DefaultName and shouldn't be localizable, we do not want it translated.
    	[Syritia.ObjectStore.DomainObjects.KeepImplementation]
    	public override string DisplayName
    	{
    		// Null while no parameter is composed; otherwise the result of the parameter's
    		// DefaultName().
    		get { return Parameter == null ? null : Parameter.DefaultName(); }
    		set
    		{
    			// The setter stores nothing on this object: it passes the name to the parent when
    			// that is an IDomainObject and to the signal when one is set, so a later get still
    			// reports the parameter's name.
    			var parent = Parent as Syritia.ObjectStore.DomainObjects.IDomainObject;
    			if (parent != null) parent.SetDefaultName(value);
    			if (Signal != null) Signal.SetDefaultName(value);
    		}
    	}
    
    	[Syritia.ObjectStore.DomainObjects.KeepImplementation]
    	string Syritia.Internal.ObjectStore.Data.IPersistentObject.TypeInfo
    	{
    		get { return TypeInfoString; }
    	}
    
    	[Syritia.ObjectStore.DomainObjects.KeepImplementation]
    	private void UpdateParameterFromIOSignal()
    	{
    		// Nothing to update while either the signal or the parameter is missing.
    		if (Signal == null || Parameter == null) return;
    		// Maps the signal's IEC type to the CLR type written to Parameter.ValueType; for
    		// example IecType.Udint gives Int32, IecType.Lreal gives Double and IecType.Tod gives
    		// DateTime.
    		switch (Signal.IecType)
    		{
    			case IecType.Bool:
    				Parameter.ValueType = typeof(Boolean);
    				break;
    
    			// Every integer and bit-string type listed here, the 64-bit Lint, Ulint and Lword
    			// included, maps to Int32.
    			case IecType.Byte:
    			case IecType.Usint:
    			case IecType.Sint:
    			case IecType.Int:
    			case IecType.Uint:
    			case IecType.Word:
    			case IecType.Dint:
    			case IecType.Udint:
    			case IecType.Dword:
    			case IecType.Lint:
    			case IecType.Ulint:
    			case IecType.Lword:
    				Parameter.ValueType = typeof(Int32);
    				break;
    
    			case IecType.Real:
    			case IecType.Lreal:
    				Parameter.ValueType = typeof(Double);
    				break;
    
    			case IecType.Date:
    			case IecType.Tod:
    			case IecType.Dt:
    			case IecType.Time:
    				Parameter.ValueType = typeof(DateTime);
    				break;
    
    			// Any IEC type not listed above falls back to string.
    			default:
    				Parameter.ValueType = typeof(string);
    				break;
    		}
    	}
    }
}
