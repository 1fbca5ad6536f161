using System;
using System.Linq;
using System.ComponentModel;
using Syritia;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using System.Runtime.Serialization;
using System.Drawing.Design;

namespace BelneVel.Atoms.PhysicalObject
{
  /// <summary>
  /// Implementation of GeometricState.
  /// </summary>
  [Serializable]
  public class GeometricState : NamedDomainObject, Syritia.Internal.ObjectStore.Data.IPersistentObject, IGeometricState
  {
    /// <summary>
    /// Default constructor for the object activator mechanism
    /// </summary>
    public GeometricState()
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
    public GeometricState(AutomationRoot root,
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
    public GeometricState(AutomationRoot root, string name,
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
    public GeometricState(GeometricState original,
     AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      // Copies Origin, Offset and CollectiveLoad from the original. ParentFrame is cloned as a new
      // ObjectReference owned by this copy.
      SetState(original);
    }

    /// <summary>
    /// Non mementorized copy constructor
    /// </summary>
    /// <param name="original">original instance to produce a copy of</param>
    public GeometricState(GeometricState original)
      : base(original)
    {
      SetState(original);
    }

    #region ISerializable Interface Implementation

    /// <summary>
    /// Serialization Constructor
    /// </summary>
    /// <param name="info">Serialization information</param>
    /// <param name="context">Streaming Context</param>
    public GeometricState(SerializationInfo info, StreamingContext context)
       : base(info, context)
    {
      // _ParentFrame uses a soft cast, so a missing or mismatched value becomes null instead of
      // throwing.
      _Origin = (ModelFrame)info.GetValue("_Origin", typeof(ModelFrame));
      _Offset = (Frame)info.GetValue("_Offset", typeof(Frame));
      _CollectiveLoad = (LoadData)info.GetValue("_CollectiveLoad", typeof(LoadData));
      _ParentFrame = info.GetValue("_ParentFrame", typeof(ObjectReference)) as ObjectReference;
    }

    #endregion

    #region IGeometricState Implementation

    [KeepImplementationAttribute()]
    string Syritia.Internal.ObjectStore.Data.IPersistentObject.TypeInfo
    {
      // The type name is reported with a fixed assembly name, not the runtime assembly. Persisted
      // data stays resolvable only while that assembly name is valid.
      get { return TypeInfoString; }
    }

    /// <summary>
    /// The string is built once per type, not once per instance.
    /// </summary>
    private static readonly string TypeInfoString = typeof(GeometricState).FullName
      + ", BelneVel.AtomsImpl";

    [PersistentAttribute()]
    private ModelFrame _Origin;

    /// <summary>
    /// Origin Property
    /// </summary>
    [Obsolete("Not used anymore. Use Offset instead.")]
    public virtual ModelFrame Origin
    {
      // Origin is kept only so that stored data can still be read and written. New code uses
      // Offset.
      get { return _Origin; }
      set { SetField<ModelFrame>("Origin", ref _Origin, value); }
    }


    [PersistentAttribute()]
    private Frame _Offset;

    /// <summary>
    /// Offset Property
    /// </summary>
    public virtual Frame Offset
    {
      get { return _Offset; }
      set { SetField<Frame>("Offset", ref _Offset, value); }
    }

    [PersistentAttribute()]
    private LoadData _CollectiveLoad;

    /// <summary>
    /// CollectiveLoad Property
    /// </summary>
    public virtual LoadData CollectiveLoad
    {
      get { return _CollectiveLoad; }
      set { SetField<LoadData>("CollectiveLoad", ref _CollectiveLoad, value); }
    }

    /// <summary>
    /// Defines an association to the Frame of the parent State
    /// </summary>
    [PersistentAttribute()]
    private ObjectReference _ParentFrame;

    /// <summary>
    /// Attribute for 'ParentFrame' association
    /// </summary>
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    public virtual IFrameReference ParentFrame
    {
      get
      {
        // The stored field is only a reference. The frame reference object is looked up on each
        // get, and the lookup result is not cached.
        return this.GetSupplier<IFrameReference>(_ParentFrame);
      }
      set
      {
        SetSupplier<IFrameReference>("ParentFrame", ref _ParentFrame, value);
      }
    }

    /// <summary>
    /// Returns the physical object
    /// </summary>
    public virtual IPhysicalObject PhysicalObject
    {
      get
      {
        // The state is composed under its physical object, so the parent cast gives null when the
        // state is detached.
        return Parent as IPhysicalObject;
      }
    }

    /// <summary>
    /// Defines a composition of the geometric state class into the frame
    /// reference class.
    /// </summary>
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<IFrameReference> FrameReferences
    {
      // Each access builds a new list view over the composition named "FrameReferences". The name
      // must match the composition's persisted role name.
      get { return new CompositionList<IFrameReference>(this, "FrameReferences"); }
    }

    /// <summary>
    /// Defines a composition of the geometric state class into the tcp
    /// reference class.
    /// </summary>
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<ITcpReference> TcpReferences
    {
      get { return new CompositionList<ITcpReference>(this, "TcpReferences"); }
    }

    /// <summary>
    /// Defines a composition of the geometric state class into the compatibility info
    /// class.
    /// </summary>
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<ICompatibilityInfo> CompatibleTypes
    {
      get { return new CompositionList<ICompatibilityInfo>(this, "CompatibleTypes"); }
    }

    #endregion

    /// <summary>
    /// The associated derived type
    /// </summary>
    public override Type InterfaceType
    {
      get { return typeof(IGeometricState); }                                    
    }

    /// <summary>
    /// Clones this instance
    /// </summary>
    /// <returns>the newly instantiated cloned object</returns>
    public override AutomationObject Clone()
    {
      return new GeometricState(this);
    }

    /// <summary>
    /// Copies the state of original into this
    /// </summary>
    /// <param name="original">Object to take state from</param>
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      SetState(original as GeometricState);
    }

    void SetState(GeometricState original)
    {

      // The value fields are copied only when they differ, and a PropertyChanged event is raised
      // for each change.
      if(_Origin != original._Origin)
      {
        _Origin = original._Origin;
        OnPropertyChanged("Origin");
      }

      if(_Offset != original._Offset)
      {
        _Offset = original._Offset;
        OnPropertyChanged("Offset");
      }

      if(_CollectiveLoad != original._CollectiveLoad)
      {
        _CollectiveLoad = original._CollectiveLoad;
        OnPropertyChanged("CollectiveLoad");
      }

            // if original is null when setstate is called, set native state to null..
            if (original._ParentFrame == null)
            {
                // A null original reference always clears this one and raises the event, even when
                // this reference is already null.
                _ParentFrame = null;
                OnPropertyChanged("ParentFrame");
            }
            else if (_ParentFrame != original._ParentFrame)
      {
        // The reference is cloned with this object as owner, not shared. A shared reference would
        // tie both objects to one supplier link.
        _ParentFrame = ObjectReference.Clone(original._ParentFrame, this);
        OnPropertyChanged("ParentFrame");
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
      return new GeometricState(root, container, id, name, index, switches, parent);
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
      return new GeometricState((GeometricState)original, parent, args);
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
      return new GeometricState(root, name, args);
    }

    /// <summary>
    /// Get ObjectData
    /// </summary>
    /// <param name="info">Serialization info</param>
    /// <param name="context">Streaming context</param>
    public override void GetObjectData(SerializationInfo info,
      StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue("_Origin", _Origin);
      info.AddValue("_Offset", _Offset);
      info.AddValue("_CollectiveLoad", _CollectiveLoad);
      // The declared type is passed so that a null reference still round-trips, and the
      // serialization constructor reads it with that type.
      info.AddValue("_ParentFrame", _ParentFrame, typeof(ObjectReference));
    }

    /// <summary>
    /// Called when reading to populate the objects attributes
    /// </summary>
    protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
    {
      base.OnReading(reader);

      _Origin = reader.ReadValue<ModelFrame>("_Origin");
      _Offset = reader.ReadValue<Frame>("_Offset");
      _CollectiveLoad = reader.ReadValue<LoadData>("_CollectiveLoad");
      // The association is read through ObjectReference, not as a plain value, so the link is
      // bound to this owner.
      _ParentFrame = ObjectReference.Read(this, reader, "_ParentFrame");
    }

    /// <summary>
    /// Called when writing to provide attribute values for persistence
    /// </summary>
    protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
    {
      base.OnWriting(writer);

      writer.Write("_Origin", _Origin);
      writer.Write("_Offset", _Offset);
      writer.Write("_CollectiveLoad", _CollectiveLoad);
      ObjectReference.Write(writer, "_ParentFrame", _ParentFrame);
    }

    /// <summary>
    /// Resolves the supplier relationships when OnSourceRemoved is called
    /// from the generalization routine
    /// </summary>
    /// <param name="obj">The object being removed</param>
    protected override void OnRemoved(AutomationComposite obj)
    {
      // Releases the supplier link for the object being removed before the base removal runs.
      Syritia.Internal.ObjectStore.Model.ObjectReference.OnSourceRemoved(_ParentFrame, obj);
      
      base.OnRemoved(obj);
    }


    /// <summary>
       /// OnSupplierRemoved
       /// </summary>
       /// <param name="obj">a supplier</param>
    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);

      // When the referenced frame is removed, the memento is taken before clearing, so the cleared
      // link can be restored.
      if(obj == ParentFrame)
      {
        CreateMemento();
        _ParentFrame = null;
        OnPropertyChanged("ParentFrame");
      }
    }

    /// <summary>
    /// OnResolveReferences
    /// </summary>
    /// <param name="copyRoot">root object of attribute's copied parent</param>
    /// <param name="originalRoot">root object of attribute's original parent</param>
    /// <param name="original"><see cref="AutomationObject"/>Original object copy property old-attribute value</param>
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);

      // After a copy, the reference is remapped from the original tree onto the copied tree. The
      // cast assumes the original is a GeometricState and fails with a null dereference otherwise.
      _ParentFrame = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as GeometricState)._ParentFrame);
    }
  }
}
