///
/// File: SignalDeclaration.cs
/// Summary: The implementation of the SignalDeclaration class.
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
/// Signal declaration represents a signal that is declared with IEC or RB name and 
/// an address. SimAut driver keeps an internal mapping between this RB name and real signal in implementation.
/// </summary>
/// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration"]'/>
[Serializable]
//
// DO NOT MANUALLY CHANGE THIS FILE, IT IS GENERATED AUTOMATICALLY AND 
// ANY CHANGES MADE MANUALLY WILL LIKELY BE OVERWRITTEN.
//
// You may implement your own functionality in the partial class: 
//     BelneVel.Atoms.Device.SignalDeclaration
//
public class SignalDeclaration : NamedDomainObject, ISignalDeclaration, IPersistentObject
{
#region Construction and destruction
    /// <summary>
    /// Creates a new instance of the SignalDeclaration class.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.SignalDeclaration"]'/>
    public SignalDeclaration() : base()
    {
    }
    /// <summary>
    /// Creates a new instance of the SignalDeclaration class.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.SignalDeclaration1"]'/>
    public SignalDeclaration(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) :
        base(root, container, id, name, index, switches, parent)
    {
    }
    /// <summary>
    /// Creates a new instance of the SignalDeclaration class.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.SignalDeclaration2"]'/>
    public SignalDeclaration(AutomationRoot root, string name, InitializeArgs args) :
        base(root, name, args)
    {
    }
    /// <summary>
    /// Initializes a new instance of the SignalDeclaration class.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.SignalDeclaration3"]'/>
    public SignalDeclaration(SignalDeclaration original, AutomationComposite parent, CopyArguments args) :
        base(original, parent, args)
    {
        // Copies the four persisted fields after the base copy; only those that differ raise a
        // change.
        SetState(original);
    }
    /// <summary>
    /// Initializes a new instance of the SignalDeclaration class.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.SignalDeclarationCC"]'/>
    public SignalDeclaration(SignalDeclaration original) :
        base(original)
    {
        SetState(original);
    }
    /// <summary>
    /// Initializes a new instance of the SignalDeclaration class.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.SignalDeclarationCS"]'/>
    public SignalDeclaration(SerializationInfo info, StreamingContext context) :
        base(info, context)
    {
        // The keys must match GetObjectData; enums are boxed values, so the cast is needed.
        _IecType = (IecType)info.GetValue("_IecType", typeof(IecType));
        _IOType = (IOType)info.GetValue("_IOType", typeof(IOType));
        // GetBoolean throws when the key is missing, so streams that have no _Predefined will not
        // load.
        _Predefined = info.GetBoolean("_Predefined");
        // Address may be null; GetString gives it back as null.
        _Address = info.GetString("_Address");
    }
#endregion
#region Methods, properties and events

    /// <summary>
    /// Gets or sets the IecType associated with this SignalDeclaration.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.IecType"]'/>
    [DebuggerSymbol(Description="Gets or sets the IecType associated with this SignalDeclaration.")]
    public virtual IecType IecType
    {
        get
        {
            return _IecType;
        }
        set
        {
            SetField<IecType>("IecType", ref _IecType, value);
        }
    }
    /// <summary>
    /// Gets or sets the IOType associated with this SignalDeclaration.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.IOType"]'/>
    [DebuggerSymbol(Description="Gets or sets the IOType associated with this SignalDeclaration.")]
    public virtual IOType IOType
    {
        get
        {
            return _IOType;
        }
        set
        {
            SetField<IOType>("IOType", ref _IOType, value);
        }
    }
    /// <summary>
    /// Id this signal predefined by AUT(EXT) in the LANDALIA_IOGroup.sub file?
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.Predefined"]'/>
    [DebuggerSymbol(Description="Id this signal predefined by AUT(EXT) in the LANDALIA_IOGroup.sub file?")]
    public virtual bool Predefined
    {
        get
        {
            return _Predefined;
        }
        set
        {
            SetField<bool>("Predefined", ref _Predefined, value);
        }
    }
    /// <summary>
    /// Gets or sets the Address associated with this SignalDeclaration.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.Address"]'/>
    [DebuggerSymbol(Description="Gets or sets the Address associated with this SignalDeclaration.")]
    public virtual string Address
    {
        get
        {
            return _Address;
        }
        set
        {
            SetField<string>("Address", ref _Address, value);
        }
    }
    /// <summary>
    /// Built once per type as "full type name, assembly name" and used as the persisted type name.
    /// </summary>
    static readonly string TypeInfoString = typeof(SignalDeclaration).FullName + ", " + typeof(SignalDeclaration).Assembly.GetName().Name;
    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
        get { return TypeInfoString; }
    }
    /// <summary>
    /// Gets the interface type corresponding to this AutomationObject.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.InterfaceType"]'/>
    [DebuggerSymbol(Description="Gets the interface type corresponding to this AutomationObject.")]
    public override Type InterfaceType { get { return typeof(ISignalDeclaration); } }
    /// <summary>
    /// Creates an exact copy of this SignalDeclaration.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.Clone"]'/>
    [DebuggerSymbol(Description="Creates an exact copy of this SignalDeclaration.")]
    public override AutomationObject Clone()
    {
        return new SignalDeclaration(this);
    }
#endregion

#region Implementation

#region Object creation methods
    /// <summary>
    /// Creates a new object but not of this actual type.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.Create"]'/>
    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
        return new SignalDeclaration(root, container, id, name, index, switches, parent);
    }

    /// <summary>
    /// Creates an exact copy of an object but not of this actual type.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.Create1"]'/>
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
        return new SignalDeclaration((SignalDeclaration)original, parent, args);
    }
    /// <summary>
    /// Creates a new object but not of this actual type.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.Create2"]'/>
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
        return new SignalDeclaration(root, name, args);
    }
#endregion
#region Serialization methods
    /// <summary>
    /// Returns data necessary to serialize attribute values.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.GetObjectData"]'/>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // Enums are stored as boxed enum values; renaming or reordering members changes what
        // earlier streams turn into.
        info.AddValue("_IecType", _IecType);
        info.AddValue("_IOType", _IOType);
        info.AddValue("_Predefined", _Predefined);
        info.AddValue("_Address", _Address);
    }
#endregion
#region Reading and writing
    /// <summary>
    /// Called after all attributes and associations have been read with this object
    /// being current.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.OnReading"]'/>
    protected override void OnReading(IFieldReader reader)
    {
        base.OnReading(reader);
        // The read order follows OnWriting, after the base fields.
        _IecType = reader.ReadValue<IecType>("_IecType");
        _IOType = reader.ReadValue<IOType>("_IOType");
        _Predefined = reader.ReadValue<bool>("_Predefined");
        _Address = reader.ReadValue<string>("_Address");
    }
    /// <summary>
    /// Called before any attributes or associations have been written with this
    /// object being current.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.OnWriting"]'/>
    protected override void OnWriting(IFieldWriter writer)
    {
        base.OnWriting(writer);
        writer.Write("_IecType", _IecType);
        writer.Write("_IOType", _IOType);
        writer.Write("_Predefined", _Predefined);
        writer.Write("_Address", _Address);
    }
#endregion
#region Copy methods
    /// <summary>
    /// Copies the state information from an original object.
    /// </summary>
    /// <include file='SignalDeclaration.cs.doc' path='atoms/cs/doc[@for="SignalDeclaration.SetState"]'/>
    protected override void SetState(AutomationObject original)
    {
        base.SetState(original);
        // A non-SignalDeclaration original turns into null here, which the private overload does
        // not allow.
        SetState(original as SignalDeclaration);
    }

    private void SetState(SignalDeclaration original)
    {
        if (_IecType != original._IecType)
        {
            _IecType = original._IecType;
            OnPropertyChanged("IecType");
        }
        if (_IOType != original._IOType)
        {
            _IOType = original._IOType;
            OnPropertyChanged("IOType");
        }
        if (_Predefined != original._Predefined)
        {
            _Predefined = original._Predefined;
            OnPropertyChanged("Predefined");
        }
        // For strings this compares values, so the same text in a different instance raises no
        // change.
        if (_Address != original._Address)
        {
            _Address = original._Address;
            OnPropertyChanged("Address");
        }
    }
#endregion
#region Reference and deletion methods
#endregion

#region Attribute fields
    [Persistent]
    private IecType _IecType;

    [Persistent]
    private IOType _IOType;

    [Persistent]
    private bool _Predefined;

    [Persistent]
    private string _Address;

#endregion
#endregion
}
}
