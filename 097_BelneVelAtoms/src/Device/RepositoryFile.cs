/*
 * Persists a single file-name string for one entry and has no composed children. The value is set
 * through FileName and carried by three matched paths: SerializationInfo (the serialization
 * constructor and GetObjectData), the store's field reader and writer (OnReading and OnWriting),
 * and SetState when an instance is copied or cloned. The storage key "_FileName" must read the
 * same in all of them. The three Create overloads and Clone build new instances through the
 * constructors with matching parameters.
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
    /// Beschreibt einen externen Eintrag im Repository Manager
    /// </summary>
    [Serializable]
    public class RepositoryFile : DomainObject, IPersistentObject, IRepositoryFile
    {
    	/// <summary>
    	/// Full class name plus assembly suffix, built once and returned by the explicit
    	/// IPersistentObject.TypeInfo property.
    	/// </summary>
    	private static readonly string TypeInfoString = string.Concat(typeof(RepositoryFile).FullName,
    		", BelneVel.AtomsImpl");
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute]
        private string _FileName;
    
    #region Constructors
    
    	public RepositoryFile()
    	{
    	}
    
        public RepositoryFile(AutomationRoot root, AutomationComposite container, int id, string name, 
            int index, short switches, AutomationComposite parent)
            : base(root, container, id, name, index, switches, parent)
        {
        }
    
        /// <summary>
        /// Unlike ParameterDescription, initialization declares no compositions; the file name
        /// stays null until it is assigned.
        /// </summary>
        public RepositoryFile(AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }
    
        public RepositoryFile(RepositoryFile original, AutomationComposite parent, CopyArguments args)
            : base(original, parent, args)
        {
            SetState(original);
        }
    
        public RepositoryFile(RepositoryFile original)
            : base(original)
        {
            SetState(original);
        }
    
        public RepositoryFile(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _FileName = info.GetString("_FileName");
        }
    #endregion
    
        public virtual string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                SetField<string>("FileName", ref _FileName, value);
            }
        }
    
        public override Type InterfaceType
        {
            get
            {
                return typeof(IRepositoryFile);
            }
        }
    
        public override Syritia.Internal.ObjectStore.Model.AutomationObject Clone()
        {
            return new RepositoryFile(this);
        }
        
        protected override void SetState(AutomationObject original)
        {
            base.SetState(original);
            // The as cast yields null for an original of another type, which the private overload
            // then dereferences, so original must be a RepositoryFile.
            SetState(original as RepositoryFile);
        }
    
        private void SetState(RepositoryFile original)
        {
            // OnPropertyChanged is raised only when the copied file name differs from the current
            // one.
            if (_FileName != original._FileName)
            {
                _FileName = original._FileName;
    			OnPropertyChanged("FileName");			
            }
        }
    
        public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, 
            int index, short switches, AutomationComposite parent)
        {
            return new RepositoryFile(root, container, id, name, index, switches, parent);
        }
    
        public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
        {
            // Hard cast: an original of another type throws InvalidCastException.
            return new RepositoryFile((RepositoryFile)original, parent, args);
        }
    
        public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
        {
            return new RepositoryFile(root, name, args);
        }
    
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_FileName", _FileName);
        }
    
        protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
        {
            base.OnReading(reader);
            // Reads the same key OnWriting writes, after the base fields have been read.
            _FileName = reader.ReadValue<string>("_FileName");
        }
    
        protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
        {
            base.OnWriting(writer);
            writer.Write("_FileName", _FileName);
        }    
    	
    	[Syritia.ObjectStore.DomainObjects.KeepImplementation]
    	string Syritia.Internal.ObjectStore.Data.IPersistentObject.TypeInfo
    	{
    		get { return TypeInfoString; }
    	}
    }
}
