using System;
using System.Linq;
using System.Text;
using Syritia;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using System.Runtime.Serialization;

namespace BelneVel.Atoms.PhysicalObject
{
  /// <summary>
  /// Implementation of FrameTcpBaseReference.
  /// </summary>
  [Serializable]
  public class FrameTcpBaseReference : NamedDomainObject, IFrameTcpBaseReference
  {
    /// <summary>
    /// Default constructor for the object activator mechanism
    /// </summary>
    public FrameTcpBaseReference()
      : base()
    {
    }

    /// <summary>
    /// Constructor called by the Activator
    /// </summary>
    /// <param name="root">AutomationRoot instance</param>
    /// <param name="container">Parent container element</param>
    /// <param name="id">OID</param>
    /// <param name="name">name</param>
    /// <param name="index">index</param>
    /// <param name="switches">Status bit field</param>
    /// <param name="parent">parent</param>
    public FrameTcpBaseReference(AutomationRoot root,
      AutomationComposite container, int id, string name, int index,
      short switches, AutomationComposite parent) :
      base(root, container, id, name, index, switches, parent)
    {
    }

    /// <summary>
    /// Constructor for initializing a new element.
    /// </summary>
    /// <param name="root">The AutomationRoot instance</param>
    /// <param name="args">Object initializers (optional)</param>
    /// <param name="name">name</param>
    public FrameTcpBaseReference(AutomationRoot root, string name,
      InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="original">original instance to produce a copy of</param>
    /// <param name="parent">Parent power link container</param>
    /// <param name="args">Copy process arguments</param>
    public FrameTcpBaseReference(FrameTcpBaseReference original,
     AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      // Copies this type's persisted fields after the base copy, so the fields are set before the
      // new object is handed to the copy session. SetState raises PropertyChanged only for fields
      // that differ from the original.
      SetState(original);
    }

    /// <summary>
    /// Non mementorized copy constructor
    /// </summary>
    /// <param name="original">original instance to produce a copy of</param>
    public FrameTcpBaseReference(FrameTcpBaseReference original)
      : base(original)
    {
      // As in the copying constructor, the base copies the inherited state and SetState then
      // copies the seven persisted fields.
      SetState(original);
    }

    #region ISerializable Interface Implementation

    /// <summary>
    /// Serialization Constructor
    /// </summary>
    /// <param name="info">Serialization information</param>
    /// <param name="context">Streaming Context</param>
    public FrameTcpBaseReference(SerializationInfo info, StreamingContext context)
       : base(info, context)
    {
      // The keys read here must match the keys written in GetObjectData one for one. Renaming
      // either side makes deserialization of previously written streams fail for that key.
      _Index = info.GetInt32("_Index");
      _Frame = (Frame)info.GetValue("_Frame", typeof(Frame));
      _LoadData = (LoadData)info.GetValue("_LoadData", typeof(LoadData));
      _Ldc = (LdcReaction)info.GetValue("_Ldc", typeof(LdcReaction));
      _LoadMode = (LoadDataMode)info.GetValue("_LoadMode", typeof(LoadDataMode));
      _LoadResult = (LoadDataResult)info.GetValue("_LoadResult", typeof(LoadDataResult));
      _LoadName = info.GetString("_LoadName");
    }

    #endregion

    #region IFrameTcpBaseReference Implementation

    /// <summary>
    /// Return the GeometricState associated to this FrameTcpBaseReference
    /// </summary>
    public virtual IGeometricState GeometricState
    {
      // The reference is composed under a geometric state, so its parent is that state. This
      // returns null when the reference is detached or when its parent is of another type.
      get { return Parent as IGeometricState; }
    }


    [PersistentAttribute()]
    private int _Index;

    /// <summary>
    /// Index Property
    /// </summary>
    public virtual int Index
    {
      get { return _Index; }
      set { SetField<int>("Index", ref _Index, value); }
    }


    /// <summary>
    /// Returns the PhysicalObject this relates to
    /// </summary>
    /// <remarks>The object can be tcp or frame</remarks>
    [KeepImplementationAttribute()]
    public virtual IPhysicalObject PhysicalObject
    {
      get
      {
        // The getter reads GeometricState once for the null test and again for the return. Each
        // read is a fresh cast of Parent.
        if (GeometricState == null) return null;
        return GeometricState.PhysicalObject;
      }
    }

    /// <summary>
    /// Returns the PhysicalRootObject this FrameTcpBaseReference belongs to
    /// </summary>
    /// <remarks>The object can be tcp or frame</remarks>
    [KeepImplementationAttribute()]
    public virtual IPhysicalObject PhysicalRootObject
    {
      get
      {
        // The chain state, physical object, root object stops with null at the first missing link,
        // so callers never get an exception from a detached reference.
        if (PhysicalObject == null) return null;
        return PhysicalObject.PhysicalRootObject;
      }
    }

    /// <summary>
    /// Returns the Controller this FrameTcpBaseReference belongs to
    /// </summary>
    /// <remarks>The object can be tcp or frame</remarks>
    [KeepImplementationAttribute()]
    public virtual IDeviceController Controller
    {
      get
      {
        // Only a root that is an active device has a controller. A passive root, such as a
        // fixture, gives null rather than an error.
        var device = PhysicalRootObject as IActiveDevice;
        if (device == null) return null;
        return device.Controller;
      }
    }

    /// <summary>
    /// Returns the PhysicalRootObject of the referenced frame or tcp
    /// </summary>
    [KeepImplementationAttribute()]
    public virtual IPhysicalObject ReferencedObject
    {
      get
      {
        // The checks are type tests on this instance. A type implementing both interfaces is
        // always resolved as a frame reference, because that branch returns first.
        var frameReference = this as IFrameReference;
        if (frameReference != null)
        {
          if (frameReference.GeometricFrame == null) return null;
          return frameReference.GeometricFrame.PhysicalRootObject;
        }

        var tcpReference = this as ITcpReference;
        if (tcpReference != null)
        {
          if (tcpReference.Tcp == null) return null;
          return tcpReference.Tcp.PhysicalRootObject;
        }

        // Neither a frame reference nor a tcp reference, so there is no referenced object.
        return null;
      }
    }

    /// <summary>
    /// Returns the Controller of the referenced object or of the first
    /// device between world and the referenced object having one
    /// </summary>
    [KeepImplementationAttribute()]
    public virtual IDeviceController ReferencedController
    {
      get
      {
        // The referenced object's own controller wins. The walk below runs only when the object
        // has no controller or is not an active device.
        var device = ReferencedObject as IActiveDevice;
        var controller = device != null ? device.Controller : null;
        if (controller != null) return controller;

        // If the reference has no target, there is no path to walk and null is returned. The
        // first device in the enumeration order that has a controller is returned.
        var referencedObject = ReferencedObject;
        if (referencedObject == null) return null;
        foreach (var activeDevice in referencedObject.GetPhysicalObjectsBetweenWorldAndMe().OfType<IActiveDevice>())
        {
          if (activeDevice.Controller != null) return activeDevice.Controller;
        }

        // No device on the path from world to the target has a controller.
        return null;
      }
    }

    [PersistentAttribute()]
    private Frame _Frame;

    /// <summary>
    /// Frame Property
    /// </summary>
    public virtual Frame Frame
    {
      get { return _Frame; }
      set { SetField<Frame>("Frame", ref _Frame, value); }
    }

    [PersistentAttribute()]
    private LoadData _LoadData;

    /// <summary>
    /// LoadData Property
    /// </summary>
    public virtual LoadData LoadData
    {
      get { return _LoadData; }
      set { SetField<LoadData>("LoadData", ref _LoadData, value); }
    }

    [PersistentAttribute()]
    private LdcReaction _Ldc;

    /// <summary>
    /// Ldc Property
    /// </summary>
    public virtual LdcReaction Ldc
    {
      get { return _Ldc; }
      set { SetField<LdcReaction>("Ldc", ref _Ldc, value); }
    }

    [PersistentAttribute()]
    private LoadDataMode _LoadMode;

    /// <summary>
    /// LoadMode Property
    /// </summary>
    public virtual LoadDataMode LoadMode
    {
      get { return _LoadMode; }
      set { SetField<LoadDataMode>("LoadMode", ref _LoadMode, value); }
    }

    [PersistentAttribute()]
    private LoadDataResult _LoadResult;

    /// <summary>
    /// LoadResult Property
    /// </summary>
    public virtual LoadDataResult LoadResult
    {
      get { return _LoadResult; }
      set { SetField<LoadDataResult>("LoadResult", ref _LoadResult, value); }
    }

    [PersistentAttribute()]
    private string _LoadName;

    /// <summary>
    /// LoadName Property
    /// </summary>
    public virtual string LoadName
    {
      get { return _LoadName; }
      set { SetField<string>("LoadName", ref _LoadName, value); }
    }

    #endregion

    /// <summary>
    /// The associated derived type
    /// </summary>
    public override Type InterfaceType
    {
      // The object store identifies this type by its interface, so derived classes are expected to
      // override this.
      get { return typeof(IFrameTcpBaseReference); }                                    
    }

    /// <summary>
    /// Clones this instance
    /// </summary>
    /// <returns>the newly instantiated cloned object</returns>
    public override AutomationObject Clone()
    {
      // Clone uses the copy without memento, so the copy is not recorded through a copy session.
      return new FrameTcpBaseReference(this);
    }

    /// <summary>
    /// Copies the state of original into this
    /// </summary>
    /// <param name="original">Object to take state from</param>
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      // The cast yields null when original is not a FrameTcpBaseReference, and the typed overload
      // then dereferences null. Callers must pass the same type.
      SetState(original as FrameTcpBaseReference);
    }

    void SetState(FrameTcpBaseReference original)
    {

      // Each field is assigned and announced only when it differs. A copy of an equal object
      // therefore raises no PropertyChanged events. The comparison uses the types' == operators,
      // so reference types compare as their operators define.
      if(_Index != original._Index)
      {
        _Index = original._Index;
        OnPropertyChanged("Index");
      }

      if(_Frame != original._Frame)
      {
        _Frame = original._Frame;
        OnPropertyChanged("Frame");
      }

      if(_LoadData != original._LoadData)
      {
        _LoadData = original._LoadData;
        OnPropertyChanged("LoadData");
      }

      if(_Ldc != original._Ldc)
      {
        _Ldc = original._Ldc;
        OnPropertyChanged("Ldc");
      }

      if(_LoadMode != original._LoadMode)
      {
        _LoadMode = original._LoadMode;
        OnPropertyChanged("LoadMode");
      }

      if(_LoadResult != original._LoadResult)
      {
        _LoadResult = original._LoadResult;
        OnPropertyChanged("LoadResult");
      }

      if(_LoadName != original._LoadName)
      {
        _LoadName = original._LoadName;
        OnPropertyChanged("LoadName");
      }

    }

    /// <summary>
    /// Activation Create Method
    /// </summary>
    /// <param name="root">AutomationRoot instance</param>
    /// <param name="container">parent container element</param>
    /// <param name="id">OID</param>
    /// <param name="name">name</param>
    /// <param name="index">index</param>
    /// <param name="switches">Status bit field</param>
    /// <param name="parent">parent</param>
    /// <returns>a new activated instance of this class</returns>
    public override AutomationObject Create(AutomationRoot root,
      AutomationComposite container, int id, string name, int index,
      short switches, AutomationComposite parent)
    {
      return new FrameTcpBaseReference(root, container, id, name, index, switches, parent);
    }

    /// <summary>
    /// Create a copy of original
    /// </summary>
    /// <param name="original">the original object to copy</param>
    /// <param name="parent">Parent power link container</param>
    /// <param name="args">copy session arguments</param>
    /// <returns></returns>
    public override AutomationObject Create(AutomationObject original,
      AutomationComposite parent, CopyArguments args)
    {
      // The cast throws when the activator passes an original of another type.
      return new FrameTcpBaseReference((FrameTcpBaseReference)original, parent, args);
    }

    /// <summary>
    /// Create an instance initialized with args
    /// </summary>
    /// <param name="root">A root object instance</param>
    /// <param name="args">Initializing arguments</param>
    /// <param name="name">name</param>
    /// <returns>A new initialized instance</returns>
    public override AutomationObject Create(AutomationRoot root, string name,
      InitializeArgs args)
    {
      return new FrameTcpBaseReference(root, name, args);
    }

    /// <summary>
    /// Get ObjectData
    /// </summary>
    /// <param name="info">Serialization info</param>
    /// <param name="context">Streaming context</param>
    public override void GetObjectData(SerializationInfo info,
      StreamingContext context)
    {
      // The base fields are written before this type's fields. The serialization constructor reads
      // through the base constructor in the same layering.
      base.GetObjectData(info, context);

      info.AddValue("_Index", _Index);
      info.AddValue("_Frame", _Frame);
      info.AddValue("_LoadData", _LoadData);
      info.AddValue("_Ldc", _Ldc);
      info.AddValue("_LoadMode", _LoadMode);
      info.AddValue("_LoadResult", _LoadResult);
      info.AddValue("_LoadName", _LoadName);
    }

    /// <summary>
    /// Called when reading to populate the objects attributes
    /// </summary>
    protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
    {
      base.OnReading(reader);

      // The field names here and in OnWriting are the persisted column keys. They must stay
      // identical to the names used by OnWriting.
      _Index = reader.ReadValue<int>("_Index");
      _Frame = reader.ReadValue<Frame>("_Frame");
      _LoadData = reader.ReadValue<LoadData>("_LoadData");
      _Ldc = reader.ReadValue<LdcReaction>("_Ldc");
      _LoadMode = reader.ReadValue<LoadDataMode>("_LoadMode");
      _LoadResult = reader.ReadValue<LoadDataResult>("_LoadResult");
      _LoadName = reader.ReadValue<string>("_LoadName");
    }

    /// <summary>
    /// Called when writing to provide attribute values for persistence
    /// </summary>
    protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
    {
      base.OnWriting(writer);

      // Writes the fields in the same set and with the same keys that OnReading expects.
      writer.Write("_Index", _Index);
      writer.Write("_Frame", _Frame);
      writer.Write("_LoadData", _LoadData);
      writer.Write("_Ldc", _Ldc);
      writer.Write("_LoadMode", _LoadMode);
      writer.Write("_LoadResult", _LoadResult);
      writer.Write("_LoadName", _LoadName);
    }
  }
}
