/*
 * Links a frame reference to one geometric frame through a stored ObjectReference, exposes a
 * composition list of compatibility entries, and classifies the link as UNDEF, NULL, OBJECT or
 * CHILD. The GeometricFrame property resolves the stored reference through GetSupplier when read
 * and stores changes through SetSupplier. The reference is kept in step with the object model's
 * lifecycle. Copying clones it, deserialization and store reads rebuild it, and removal
 * notifications either forward it or clear it. After a subtree copy, OnResolveReferences re-points
 * it.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using Syritia;
using Syritia.Internal;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using System.ComponentModel;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.Product;

namespace BelneVel.Atoms.PhysicalObject
{
  [Serializable]
  public class FrameReference : FrameTcpBaseReference, IPersistentObject, IFrameReference, IFrameTcpBaseReference, INamedDomainObject, IDomainObject, INotifyPropertyChanged
  {
    
    #region Persistent Properties

    [Persistent]
    private ObjectReference _GeometricFrame;

    
    #endregion Persistent Properties

    #region Public Methods

    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get
      {
        return TypeInfoString;
      }
    }

    [KeepImplementation]
    public FrameReferenceType Type
    {
      get
      {
        // The checks run in a fixed order and the first match wins. An IsUndefinedObject property
        // set to true gives UNDEF even when a frame is assigned. No frame gives NULL, and a frame
        // on the same physical object gives OBJECT. If a referenced object's chain to the world
        // contains PhysicalRootObject, the result is CHILD; anything else falls back to NULL. The
        // unboxing cast requires that property's Value to be a boxed bool.
        IDomainObjectList<IPropertyDescription> l = PropertiesRoot.Properties;
        if(l.Contains("IsUndefinedObject") && (Boolean)l["IsUndefinedObject"].Value == true)
          return FrameReferenceType.UNDEF;
        if(GeometricFrame == null)
          return FrameReferenceType.NULL;
        // The static Object.Equals accepts null on either side. If both the frame's PhysicalObject
        // and this PhysicalObject are null, they count as equal and the result is OBJECT.
        if(Object.Equals(GeometricFrame.PhysicalObject, PhysicalObject))
          return FrameReferenceType.OBJECT;
        if(ReferencedObject != null && ReferencedObject.GetPhysicalObjectsBetweenWorldAndMe().Contains(PhysicalRootObject))
          return FrameReferenceType.CHILD;
        return FrameReferenceType.NULL;
      }
    }

    
    #endregion Public Methods
    
  
    #region Constructors

    public FrameReference()
    {
    }

    public FrameReference(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public FrameReference(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    public FrameReference(FrameReference original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      SetState(original);
    }

    public FrameReference(FrameReference original)
      : base(original)
    {
      SetState(original);
    }
    
    public FrameReference(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Reads the key written by GetObjectData. The as-cast leaves the field null when the stored
      // value is null or of another type.
      _GeometricFrame = info.GetValue("_GeometricFrame", typeof(ObjectReference)) as ObjectReference;
    }
    
    #endregion Constructors

    #region Properties

    static readonly string TypeInfoString = typeof(FrameReference).FullName + ", BelneVel.AtomsImpl";

    public virtual BelneVel.Atoms.Kinematic.IGeometricFrame GeometricFrame
    {
      get
      {
        // The stored reference is resolved through GetSupplier on each read of the property.
        return GetSupplier<BelneVel.Atoms.Kinematic.IGeometricFrame>(_GeometricFrame);
      }
      set
      {
        SetSupplier<BelneVel.Atoms.Kinematic.IGeometricFrame>("GeometricFrame", ref _GeometricFrame, value);
      }
    }

    public virtual IDomainObjectList<ICompatibilityInfo> CompatibleTypes
    {
      get
      {
        // No field of this class holds the entries. A new CompositionList wrapper is built on each
        // access and is given this object and the list name.
        return new CompositionList<ICompatibilityInfo>(this, "CompatibleTypes");
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(IFrameReference);
      }
    }
 
    #endregion Properties

    #region Methods

    public override AutomationObject Clone()
    {
      return new FrameReference(this);
    }
    
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      SetState(original as FrameReference);
    }

    void SetState(FrameReference original)
    {
      // The comparison is between the two ObjectReference fields. When they differ, the original's
      // reference is cloned with this object passed in instead of being shared, and the change is
      // announced.
      if(_GeometricFrame != original._GeometricFrame)
      {
        _GeometricFrame = ObjectReference.Clone(original._GeometricFrame, this);
        OnPropertyChanged("GeometricFrame");
      }
    }
    
    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
      return new FrameReference(root, container, id, name, index, switches, parent);
    }
    
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      return new FrameReference(original as FrameReference, parent, args);
    }
    
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new FrameReference(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // The declared type is passed explicitly and matches the type requested by the deserializing
      // constructor.
      info.AddValue("_GeometricFrame", _GeometricFrame, typeof(ObjectReference));
    }

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      // Rebuilds the reference with this object as owner, using the same name that OnWriting
      // stores.
      _GeometricFrame = ObjectReference.Read(this, reader, "_GeometricFrame");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      ObjectReference.Write(writer, "_GeometricFrame", _GeometricFrame);
    }

    protected override void OnRemoved(AutomationComposite obj)
    {
      // The reference is told about the removal before the base handling runs, the reverse of the
      // order used in OnSupplierRemoved.
      ObjectReference.OnSourceRemoved(_GeometricFrame, obj);
      base.OnRemoved(obj);
    }
    
    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
      // Compares the removed object with the resolved frame. On a match, CreateMemento is called
      // before the field changes. Once the field is cleared, Type reports NULL unless the
      // undefined flag is set.
      if(obj == GeometricFrame)
      {
        CreateMemento();
        _GeometricFrame = null;
        OnPropertyChanged("GeometricFrame");
      }
    }
    
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      // After a copy, the original's reference is resolved against the copy root and the original
      // root. The as-cast means that original must be a FrameReference.
      _GeometricFrame = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as FrameReference)._GeometricFrame);
    }
 
    #endregion Methods
      
    #region Serializable Members

    int IPersistentObject.Index
    {
      get
      {
        // Hands the inherited Index to the persistence interface through an explicit
        // implementation.
        return base.Index;
      }
    }

    #endregion Serializable Members   
  }
}
