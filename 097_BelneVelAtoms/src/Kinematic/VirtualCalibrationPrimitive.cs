/*
 * Describes a calibration primitive as a position vector, a direction vector, a type value and a
 * reference to an IGeometricFrame, with its physical object taken from its parent. Copy
 * constructors and SetState transfer these four fields, cloning the vectors and the frame
 * reference and assigning the enum directly. Persistence runs through two matched pairs,
 * GetObjectData with the serialization constructor and OnWriting with OnReading, each using the
 * same field keys. Removal and copy hooks keep the frame reference valid, and only that reference
 * needs them, because the other fields hold values.
 */
namespace BelneVel.Atoms.Kinematic
{
  using System;
  using System.ComponentModel;
  using System.Runtime.Serialization;
  using Syritia.Internal.ObjectStore.Data;
  using Syritia.Internal.ObjectStore.DomainObjects;
  using Syritia.Internal.ObjectStore.Model;
  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.Atoms.PhysicalObject;

  [Serializable]
  public class VirtualCalibrationPrimitive : NamedDomainModule, IPersistentObject, IVirtualCalibrationPrimitive
  {
    /// <summary>
    /// Yields "BelneVel.Atoms.Kinematic.VirtualCalibrationPrimitive, BelneVel.AtomsImpl" through
    /// IPersistentObject.TypeInfo.
    /// </summary>
    private static readonly string TypeInfoString = typeof(VirtualCalibrationPrimitive).FullName + ", BelneVel.AtomsImpl";

    public VirtualCalibrationPrimitive()
    {
    }

    public VirtualCalibrationPrimitive(
        AutomationRoot root,
        AutomationComposite container,
        int id,
        string name,
        int index,
        short switches,
        AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public VirtualCalibrationPrimitive(
        AutomationRoot root,
        string name,
        InitializeArgs args)
      : base(root, name, args)
    {
    }

    public VirtualCalibrationPrimitive(
        VirtualCalibrationPrimitive original,
        AutomationComposite parent,
        CopyArguments args)
      : base(original, parent, args)
    {
      this.SetState(original);
    }

    public VirtualCalibrationPrimitive(VirtualCalibrationPrimitive original)
      : base(original)
    {
      this.SetState(original);
    }

    /// <summary>
    /// Reads the four keys that GetObjectData writes; the vector and enum values are cast from
    /// object, so a stored value of another type throws InvalidCastException.
    /// </summary>
    public VirtualCalibrationPrimitive(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this._Direction = (Vector)info.GetValue("_Direction", typeof(Vector));
      this._ParentFrame = info.GetValue("_ParentFrame", typeof(ObjectReference)) as ObjectReference;
      this._Position = (Vector)info.GetValue("_Position", typeof(Vector));
      this._Type = (CalibrationPrimitiveType)info.GetValue("_Type", typeof(CalibrationPrimitiveType));
    }

    [KeepImplementation]
    string IPersistentObject.TypeInfo => TypeInfoString;

    [Persistent]
    private Vector _Direction;
    /// <summary>
    /// Reads go through GetField and writes through SetField under the name "Direction"; Position
    /// follows the same pattern.
    /// </summary>
    public virtual Vector Direction
    {
      get
      {
        return this.GetField<Vector>(this._Direction);
      }
      set
      {
        this.SetField<Vector>("Direction", ref this._Direction, value);
      }
    }

    [Persistent]
    private ObjectReference _ParentFrame;
    /// <summary>
    /// The AssociationEditor attribute lets a design-time property grid pick an existing frame; the
    /// value itself is stored as an ObjectReference resolved on every get.
    /// </summary>
    [Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public virtual IGeometricFrame ParentFrame
    {
      get
      {
        return this.GetSupplier<IGeometricFrame>(this._ParentFrame);
      }
      set
      {
        this.SetSupplier<IGeometricFrame>("ParentFrame", ref this._ParentFrame, value);
      }
    }

    /// <summary>
    /// Not persisted: it is derived on each read from Parent and is null when there is no parent or
    /// the parent is not an IPhysicalObject.
    /// </summary>
    public virtual IPhysicalObject PhysicalObject
    {
      get
      {
        return this.Parent as IPhysicalObject;
      }
    }

    [Persistent]
    private Vector _Position;
    public virtual Vector Position
    {
      get
      {
        return this.GetField<Vector>(this._Position);
      }
      set
      {
        this.SetField<Vector>("Position", ref this._Position, value);
      }
    }

    [Persistent]
    private CalibrationPrimitiveType _Type;
    /// <summary>
    /// The getter returns the field directly, and the setter still goes through SetField, so change
    /// tracking covers this value.
    /// </summary>
    public virtual CalibrationPrimitiveType Type
    {
      get
      {
        return this._Type;
      }
      set
      {
        this.SetField<CalibrationPrimitiveType>("Type", ref this._Type, value);
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(IVirtualCalibrationPrimitive);
      }
    }

    public override AutomationObject Clone()
    {
      return new VirtualCalibrationPrimitive(this);
    }

    /// <summary>
    /// original must be a VirtualCalibrationPrimitive, or the private overload receives null and
    /// throws.
    /// </summary>
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      this.SetState(original as VirtualCalibrationPrimitive);
    }

    /// <summary>
    /// Each field is compared with the original and copied only if it differs, and a notification
    /// is raised for each one copied. Vectors go through CloneField, the reference gets a clone
    /// owned by this object, and the enum is assigned.
    /// </summary>
    void SetState(VirtualCalibrationPrimitive original)
    {
      if (this._Direction != original._Direction)
      {
        this._Direction = this.CloneField<Vector>(original._Direction);
        OnPropertyChanged("Direction");
      }
      if (this._ParentFrame != original._ParentFrame)
      {
        this._ParentFrame = ObjectReference.Clone(original._ParentFrame, this);
        OnPropertyChanged("ParentFrame");
      }
      if (this._Position != original._Position)
      {
        this._Position = this.CloneField<Vector>(original._Position);
        OnPropertyChanged("Position");
      }
      if (this._Type != original._Type)
      {
        this._Type = original._Type;
        OnPropertyChanged("Type");
      }
    }

    public override AutomationObject Create(
        AutomationRoot root,
        AutomationComposite container,
        int id,
        string name,
        int index,
        short switches,
        AutomationComposite parent)
    {
      return new VirtualCalibrationPrimitive(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(
        AutomationObject original,
        AutomationComposite parent,
        CopyArguments args)
    {
      // The cast throws InvalidCastException for any other type of original.
      return new VirtualCalibrationPrimitive((VirtualCalibrationPrimitive)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root,
        string name,
        InitializeArgs args)
    {
      return new VirtualCalibrationPrimitive(root, name, args);
    }

    /// <summary>
    /// Field keys must stay in step with the serialization constructor; both vectors are written
    /// with object as their declared type.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_Direction", this._Direction, typeof(Object));
      info.AddValue("_ParentFrame", this._ParentFrame, typeof(ObjectReference));
      info.AddValue("_Position", this._Position, typeof(Object));
      info.AddValue("_Type", this._Type);
    }

    /// <summary>
    /// Reads the same four names that OnWriting writes, in the same order, after the base class has
    /// read its own fields.
    /// </summary>
    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      this._Direction = reader.ReadValue<Vector>("_Direction");
      this._ParentFrame = ObjectReference.Read(this, reader, "_ParentFrame");
      this._Position = reader.ReadValue<Vector>("_Position");
      this._Type = reader.ReadValue<CalibrationPrimitiveType>("_Type");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      writer.Write("_Direction", this._Direction);
      ObjectReference.Write(writer, "_ParentFrame", this._ParentFrame);
      writer.Write("_Position", this._Position);
      writer.Write("_Type", this._Type);
    }

    /// <summary>
    /// Notifies the frame reference before the base removal runs.
    /// </summary>
    protected override void OnRemoved(AutomationComposite obj)
    {
      ObjectReference.OnSourceRemoved(this._ParentFrame, obj);
      base.OnRemoved(obj);
    }

    /// <summary>
    /// When the removed supplier is the resolved ParentFrame, a memento is created while the
    /// reference is still set; the reference is then cleared and a change is raised.
    /// </summary>
    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
      if (obj == this.ParentFrame)
      {
        this.CreateMemento();
        this._ParentFrame = null;
        OnPropertyChanged("ParentFrame");
      }
    }

    /// <summary>
    /// Re-targets the frame reference taken from the original so that it resolves relative to the
    /// copy; original must be of this type.
    /// </summary>
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      this._ParentFrame = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as VirtualCalibrationPrimitive)._ParentFrame);
    }
  }
}
