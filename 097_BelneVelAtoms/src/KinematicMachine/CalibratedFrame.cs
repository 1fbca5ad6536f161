/*
 * Describes a frame that carries a Frame position, calibration flags, a correction coefficient and
 * a reference to an IFrameReference, and it owns a composition list of calibration primitives. Its
 * kinematic machine is derived from its parent. Copy constructors and SetState transfer the
 * persisted fields, raising a change for each one that differs. Those fields are saved both
 * through GetObjectData with the serialization constructor and through OnWriting with OnReading,
 * under the same keys. Removal and copy hooks keep the frame reference consistent; the primitives
 * list has no field here and is not written by these methods.
 */
namespace BelneVel.Atoms.KinematicMachine
{
  using System;
  using System.ComponentModel;
  using System.Runtime.Serialization;
  using Syritia.Internal.ObjectStore.Data;
  using Syritia.Internal.ObjectStore.DomainObjects;
  using Syritia.Internal.ObjectStore.Model;
  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.PhysicalObject;

  [Serializable]
  public class CalibratedFrame : NamedDomainObject, IPersistentObject, ICalibratedFrame
  {
    /// <summary>
    /// Yields "BelneVel.Atoms.KinematicMachine.CalibratedFrame, BelneVel.AtomsImpl" through
    /// IPersistentObject.TypeInfo.
    /// </summary>
    private static readonly string TypeInfoString = typeof(CalibratedFrame).FullName + ", BelneVel.AtomsImpl";

    public CalibratedFrame()
    {
    }

    public CalibratedFrame(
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

    public CalibratedFrame(
        AutomationRoot root,
        string name,
        InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// The base copies the inherited state first, and SetState then copies the five fields declared
    /// here.
    /// </summary>
    public CalibratedFrame(
        CalibratedFrame original,
        AutomationComposite parent,
        CopyArguments args)
      : base(original, parent, args)
    {
      this.SetState(original);
    }

    public CalibratedFrame(CalibratedFrame original)
      : base(original)
    {
      this.SetState(original);
    }

    /// <summary>
    /// Reads the five keys that GetObjectData writes; the key strings, including "_IgonreOutliers",
    /// must match exactly, or loading fails.
    /// </summary>
    public CalibratedFrame(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this._FrameReference = info.GetValue("_FrameReference", typeof(ObjectReference)) as ObjectReference;
      this._Position = (Frame)info.GetValue("_Position", typeof(Frame));
      this._Calibrated = info.GetBoolean("_Calibrated");
      this._IgonreOutliers = info.GetBoolean("_IgonreOutliers");
      this._CorrectionCoefficient = info.GetDouble("_CorrectionCoefficient");
    }

    [KeepImplementation]
    string IPersistentObject.TypeInfo => TypeInfoString;

    [Persistent]
    private ObjectReference _FrameReference;
    /// <summary>
    /// Resolved from the stored ObjectReference on every get; the AssociationEditor attribute lets
    /// a property grid pick an existing reference.
    /// </summary>
    [Editor(typeof(AssociationEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public virtual IFrameReference FrameReference
    {
      get
      {
        return this.GetSupplier<IFrameReference>(this._FrameReference);
      }
      set
      {
        this.SetSupplier<IFrameReference>("FrameReference", ref this._FrameReference, value);
      }
    }

    /// <summary>
    /// Each get builds a new CompositionList bound to this object and the name
    /// "CalibrationPrimitives", so callers should not rely on getting the same list instance twice.
    /// </summary>
    [Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public virtual IDomainObjectList<ICalibrationPrimitive> CalibrationPrimitives
    {
      get
      {
        return new CompositionList<ICalibrationPrimitive>(this, "CalibrationPrimitives");
      }
    }

    [Persistent]
    private Frame _Position;
    /// <summary>
    /// Unlike the vector fields in the calibration primitive, this getter returns the field
    /// directly, and SetState copies it by plain assignment.
    /// </summary>
    public virtual Frame Position
    {
      get
      {
        return this._Position;
      }
      set
      {
        this.SetField<Frame>("Position", ref this._Position, value);
      }
    }

    [Persistent]
    private bool _Calibrated;
    public virtual bool Calibrated
    {
      get
      {
        return this._Calibrated;
      }
      set
      {
        this.SetField<bool>("Calibrated", ref this._Calibrated, value);
      }
    }

    [Persistent]
    private bool _IgonreOutliers;
    /// <summary>
    /// The name is used as it stands in the property, the SetField call, the notification and every
    /// persistence key.
    /// </summary>
    public virtual bool IgonreOutliers
    {
      get
      {
        return this._IgonreOutliers;
      }
      set
      {
        this.SetField<bool>("IgonreOutliers", ref this._IgonreOutliers, value);
      }
    }

    [Persistent]
    private double _CorrectionCoefficient;
    /// <summary>
    /// The value is stored as given; no range is enforced in this class.
    /// </summary>
    public virtual double CorrectionCoefficient
    {
      get
      {
        return this._CorrectionCoefficient;
      }
      set
      {
        this.SetField<double>("CorrectionCoefficient", ref this._CorrectionCoefficient, value);
      }
    }

    /// <summary>
    /// Derived on each read from Parent; it is null when the parent is missing or is not an
    /// IKinematicMachine.
    /// </summary>
    public virtual IKinematicMachine KinematicMachine
    {
      get
      {
        return this.Parent as IKinematicMachine;
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(ICalibratedFrame);
      }
    }

    public override AutomationObject Clone()
    {
      return new CalibratedFrame(this);
    }

    /// <summary>
    /// original must be a CalibratedFrame, or the private overload gets null and throws.
    /// </summary>
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      this.SetState(original as CalibratedFrame);
    }

    /// <summary>
    /// Each field is copied only when it differs from the original, with one notification per
    /// copied field. The reference is cloned with this object as its holder, and the other values
    /// are assigned.
    /// </summary>
    void SetState(CalibratedFrame original)
    {
      if (this._FrameReference != original._FrameReference)
      {
        this._FrameReference = ObjectReference.Clone(original._FrameReference, this);
        OnPropertyChanged("FrameReference");
      }
      if (this._Position != original._Position)
      {
        this._Position = original._Position;
        OnPropertyChanged("Position");
      }
      if (this._Calibrated != original._Calibrated)
      {
        this._Calibrated = original._Calibrated;
        OnPropertyChanged("Calibrated");
      }
      if (this._IgonreOutliers != original._IgonreOutliers)
      {
        this._IgonreOutliers = original._IgonreOutliers;
        OnPropertyChanged("IgonreOutliers");
      }
      if (this._CorrectionCoefficient != original._CorrectionCoefficient)
      {
        this._CorrectionCoefficient = original._CorrectionCoefficient;
        OnPropertyChanged("CorrectionCoefficient");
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
      return new CalibratedFrame(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(
        AutomationObject original,
        AutomationComposite parent,
        CopyArguments args)
    {
      // The cast throws InvalidCastException when original is another type.
      return new CalibratedFrame((CalibratedFrame)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root,
        string name,
        InitializeArgs args)
    {
      return new CalibratedFrame(root, name, args);
    }

    /// <summary>
    /// Field keys written here must match the serialization constructor; the primitives list is not
    /// written here.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_FrameReference", this._FrameReference, typeof(ObjectReference));
      info.AddValue("_Position", this._Position);
      info.AddValue("_Calibrated", this._Calibrated);
      info.AddValue("_IgonreOutliers", this._IgonreOutliers);
      info.AddValue("_CorrectionCoefficient", this._CorrectionCoefficient);
    }

    /// <summary>
    /// Reads the five names in the order that OnWriting writes them, after the base fields.
    /// </summary>
    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      this._FrameReference = ObjectReference.Read(this, reader, "_FrameReference");
      this._Position = reader.ReadValue<Frame>("_Position");
      this._Calibrated = reader.ReadValue<bool>("_Calibrated");
      this._IgonreOutliers = reader.ReadValue<bool>("_IgonreOutliers");
      this._CorrectionCoefficient = reader.ReadValue<double>("_CorrectionCoefficient");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      ObjectReference.Write(writer, "_FrameReference", this._FrameReference);
      writer.Write("_Position", this._Position);
      writer.Write("_Calibrated", this._Calibrated);
      writer.Write("_IgonreOutliers", this._IgonreOutliers);
      writer.Write("_CorrectionCoefficient", this._CorrectionCoefficient);
    }

    /// <summary>
    /// Notifies the frame reference before the base removal runs.
    /// </summary>
    protected override void OnRemoved(AutomationComposite obj)
    {
      ObjectReference.OnSourceRemoved(this._FrameReference, obj);
      base.OnRemoved(obj);
    }

    /// <summary>
    /// When the removed supplier is the resolved FrameReference, a memento is created before the
    /// field is cleared, so it captures the old reference; the change is then raised.
    /// </summary>
    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
      if (obj == this.FrameReference)
      {
        this.CreateMemento();
        this._FrameReference = null;
        OnPropertyChanged("FrameReference");
      }
    }

    /// <summary>
    /// Rebuilds the frame reference from the original's field so that it resolves between the
    /// original and copy roots; original must be a CalibratedFrame.
    /// </summary>
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      this._FrameReference = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as CalibratedFrame)._FrameReference);
    }
  }
}
