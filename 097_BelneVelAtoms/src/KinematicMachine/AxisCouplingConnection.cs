/*
 * Stores two integers, a numerator and a denominator, on a connection object in the domain model.
 * The copy constructors and SetState transfer both values and raise a change only for values that
 * differ. Both integers are persisted through GetObjectData with the matching serialization
 * constructor, and through OnWriting with OnReading. There are no object references, so no removal
 * or reference-resolution hooks are overridden.
 */
namespace BelneVel.Atoms.KinematicMachine
{
  using System;
  using System.Runtime.Serialization;
  using Syritia.Internal.ObjectStore.Data;
  using Syritia.Internal.ObjectStore.DomainObjects;
  using Syritia.Internal.ObjectStore.Model;
  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.Atoms.Kinematic;

  [Serializable]
  public class AxisCouplingConnection : DomainObjectConnection, IPersistentObject, IAxisCouplingConnection
  {
    /// <summary>
    /// Yields "BelneVel.Atoms.KinematicMachine.AxisCouplingConnection, BelneVel.AtomsImpl" for
    /// IPersistentObject.TypeInfo.
    /// </summary>
    private static readonly string TypeInfoString = typeof(AxisCouplingConnection).FullName + ", BelneVel.AtomsImpl";

    public AxisCouplingConnection()
    {
    }

    public AxisCouplingConnection(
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

    public AxisCouplingConnection(
        AutomationRoot root,
        string name,
        InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// The base constructor copies the connection's inherited state before SetState adds the two
    /// integers.
    /// </summary>
    public AxisCouplingConnection(
        AxisCouplingConnection original,
        AutomationComposite parent,
        CopyArguments args)
      : base(original, parent, args)
    {
      this.SetState(original);
    }

    public AxisCouplingConnection(AxisCouplingConnection original)
      : base(original)
    {
      this.SetState(original);
    }

    /// <summary>
    /// Reads the "_Numerator" and "_Denominator" keys that GetObjectData writes; a missing key
    /// makes GetInt32 throw.
    /// </summary>
    public AxisCouplingConnection(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this._Numerator = info.GetInt32("_Numerator");
      this._Denominator = info.GetInt32("_Denominator");
    }

    [KeepImplementation]
    string IPersistentObject.TypeInfo => TypeInfoString;

    [Persistent]
    int _Numerator;
    /// <summary>
    /// The setter accepts any int, including zero or a negative value; nothing in this class
    /// divides by either value.
    /// </summary>
    public virtual int Numerator
    {
      get
      {
        return this._Numerator;
      }
      set
      {
        this.SetField<int>("Numerator", ref this._Numerator, value);
      }
    }

    [Persistent]
    int _Denominator;
    public virtual int Denominator
    {
      get
      {
        return this._Denominator;
      }
      set
      {
        this.SetField<int>("Denominator", ref this._Denominator, value);
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(IAxisCouplingConnection);
      }
    }

    public override AutomationObject Clone()
    {
      return new AxisCouplingConnection(this);
    }

    /// <summary>
    /// original must be an AxisCouplingConnection; otherwise the as-cast passes null and the
    /// private overload throws.
    /// </summary>
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      this.SetState(original as AxisCouplingConnection);
    }

    /// <summary>
    /// Copies each value only when it differs, so copying 3/2 onto an object already at 3/1 raises
    /// only "Denominator".
    /// </summary>
    void SetState(AxisCouplingConnection original)
    {
      if (this._Numerator != original._Numerator)
      {
        this._Numerator = original._Numerator;
        OnPropertyChanged("Numerator");
      }
      if (this._Denominator != original._Denominator)
      {
        this._Denominator = original._Denominator;
        OnPropertyChanged("Denominator");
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
      return new AxisCouplingConnection(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(
        AutomationObject original,
        AutomationComposite parent,
        CopyArguments args)
    {
      // The cast throws InvalidCastException if original is another type.
      return new AxisCouplingConnection((AxisCouplingConnection)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root,
        string name,
        InitializeArgs args)
    {
      return new AxisCouplingConnection(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_Numerator", this._Numerator);
      info.AddValue("_Denominator", this._Denominator);
    }

    /// <summary>
    /// Base fields are read first, matching the order that OnWriting uses.
    /// </summary>
    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      this._Numerator = reader.ReadValue<int>("_Numerator");
      this._Denominator = reader.ReadValue<int>("_Denominator");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      writer.Write("_Numerator", this._Numerator);
      writer.Write("_Denominator", this._Denominator);
    }
  }
}
