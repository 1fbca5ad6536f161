/*
 * Describes one element of a resource list: a target index and two flags, Movable and Deletable,
 * persisted and copied through the same three matched paths as the other store objects, namely
 * SerializationInfo, the store's field reader and writer, and SetState. Deletable guards Remove,
 * which returns silently instead of removing the element when the flag is false. The element keeps
 * no display name of its own: when its parent is an IResourceListDescription, it asks the parent
 * for the name belonging to its TargetIndex, otherwise it falls back to the base name, and any
 * assignment to DisplayName is discarded.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Device
{
	/// <summary>
	/// Beschreibung eines Elements einer Ressource Liste.
	/// </summary>
    [Serializable]
    public class ResourceListElement : NamedDomainObject, IPersistentObject, IResourceListElement
    {
    	/// <summary>
    	/// Full class name plus assembly suffix, built once and returned by the explicit
    	/// IPersistentObject.TypeInfo property.
    	/// </summary>
    	private static readonly string TypeInfoString = string.Concat(typeof(ResourceListElement).FullName,
    		", BelneVel.AtomsImpl");
        /// <summary>
        /// Passed to the parent list when the display name is computed, so changing it changes the
        /// name the element shows.
        /// </summary>
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private int _TargetIndex;
    
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private bool _Movable;
    
        /// <summary>
        /// Defaults to false, so an element created without stored state refuses Remove until this
        /// flag is set.
        /// </summary>
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private bool _Deletable;
    
    #region Constructors
    
        public ResourceListElement()
        {
    	}
    
        public ResourceListElement(AutomationRoot root, AutomationComposite container, int id, string name, 
            int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }
    
        public ResourceListElement(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }
    
        public ResourceListElement(ResourceListElement original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            SetState(original);
        }
    
        public ResourceListElement(ResourceListElement original)
            : base(original)
        {
            SetState(original);
        }
    
        public ResourceListElement(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _TargetIndex = info.GetInt32("_TargetIndex");
            _Movable = info.GetBoolean("_Movable");
            _Deletable = info.GetBoolean("_Deletable");
        }
    #endregion
    
        public virtual int TargetIndex
        {
            get
            {
                return _TargetIndex;
            }
            set
            {
                SetField<int>("TargetIndex", ref _TargetIndex, value);
            }
        }
    
        public virtual bool Movable
        {
            get
            {
                return _Movable;
            }
            set
            {
                SetField<bool>("Movable", ref _Movable, value);
            }
        }
    
        public virtual bool Deletable
        {
            get
            {
                return _Deletable;
            }
            set
            {
                SetField<bool>("Deletable", ref _Deletable, value);
            }
        }

		public override void Remove()
		{
			// Only list elements that are marked as 'deletable' can be deleted.
			if (!Deletable) {
				// Callers get no exception or result here, so to them a refused removal looks the
				// same as a successful one.
				return;
			}

			base.Remove();
		}

		[Syritia.ObjectStore.DomainObjects.KeepImplementation]
		[DefaultName]
		[Localizable(false)]
		public override string DisplayName
		{
			get
			{
				// When the parent is not an IResourceListDescription, for example while no parent
				// is set, the name comes from the base implementation instead.
				var parent = Parent as IResourceListDescription;
				if (parent != null) return parent.GetResourceListElementDisplayName(TargetIndex);
				return base.DisplayName;
			}
			set
			{
				// Statements are ignored in setter as every codegen tries to set the display name and thus an exception would be thrown	
			}
		}
    
    	[Syritia.ObjectStore.DomainObjects.KeepImplementation]
    	string Syritia.Internal.ObjectStore.Data.IPersistentObject.TypeInfo
    	{
    		get { return TypeInfoString; }
    	}
    
        public override Type InterfaceType
        {
            get
            {
                return typeof(IResourceListElement);
            }
        }
    
        public override Syritia.Internal.ObjectStore.Model.AutomationObject Clone()
        {
            return new ResourceListElement(this);
        }
        
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The as cast yields null for an original of another type, which the private overload
            // then dereferences, so original must be a ResourceListElement.
            SetState(original as ResourceListElement);
        }
    
        private void SetState(ResourceListElement original)
        {
            // Each field is compared first, so OnPropertyChanged is raised only for the index or
            // flags that actually differ.
            if (_TargetIndex != original._TargetIndex)
            {
                _TargetIndex = original._TargetIndex;
    			OnPropertyChanged("TargetIndex");			
            }
            if (_Movable != original._Movable)
            {
                _Movable = original._Movable;
    			OnPropertyChanged("Movable");			
            }
            if (_Deletable != original._Deletable)
            {
                _Deletable = original._Deletable;
    			OnPropertyChanged("Deletable");			
            }
        }
    
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, 
            int index, short switches, AutomationComposite parent)
        {
            return new ResourceListElement(root, container, id, name, index, switches, parent);
        }
    
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // Hard cast: an original of another type throws InvalidCastException.
            return new ResourceListElement((ResourceListElement)original, parent, args);
        }
    
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new ResourceListElement(root, name, args);
        }
    
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_TargetIndex", _TargetIndex);
            info.AddValue("_Movable", _Movable);
            info.AddValue("_Deletable", _Deletable);
        }
    
        protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
        {
            base.OnReading(reader);
            // Reads the same keys and types OnWriting writes: an int for the index and bools for
            // both flags.
            _TargetIndex = reader.ReadValue<int>("_TargetIndex");
            _Movable = reader.ReadValue<bool>("_Movable");
            _Deletable = reader.ReadValue<bool>("_Deletable");
        }
    
        protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_TargetIndex", _TargetIndex);
            writer.Write("_Movable", _Movable);
            writer.Write("_Deletable", _Deletable);
        }    
    }
}
