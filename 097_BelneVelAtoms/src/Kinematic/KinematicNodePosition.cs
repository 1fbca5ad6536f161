/*
 * Holds a double value tied to a reference to an IKinematicNode inside the object store's domain
 * model. Copies go through the copy constructors, which run the base copy first and then the
 * private SetState, which pulls over only the fields that differ. Both fields are persisted twice:
 * GetObjectData pairs with the serialization constructor, and OnWriting pairs with OnReading, each
 * addressed by field name. The node is held as an ObjectReference, so OnRemoved, OnSupplierRemoved
 * and OnResolveReferences keep it consistent when objects are removed or copied.
 */
namespace BelneVel.Atoms.Kinematic
{
  using System;
  using System.Runtime.Serialization;
  using Syritia.Internal.ObjectStore.Data;
  using Syritia.Internal.ObjectStore.DomainObjects;
  using Syritia.Internal.ObjectStore.Model;
  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.Atoms.KinematicMachine;

  [Serializable]
  public class KinematicNodePosition : NamedDomainObject, IPersistentObject, IKinematicNodePosition
  {
    /// <summary>
    /// String returned by IPersistentObject.TypeInfo, for example
    /// "BelneVel.Atoms.Kinematic.KinematicNodePosition, BelneVel.AtomsImpl"; it is built from
    /// typeof, so renaming the class or namespace changes it.
    /// </summary>
    private static readonly string TypeInfoString = typeof(KinematicNodePosition).FullName + ", BelneVel.AtomsImpl";

    public KinematicNodePosition()
    {
    }

    public KinematicNodePosition(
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

    public KinematicNodePosition(
        AutomationRoot root,
        string name,
        InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// The base constructor copies the inherited state before SetState adds this class's two
    /// fields.
    /// </summary>
    public KinematicNodePosition(
        KinematicNodePosition original,
        AutomationComposite parent,
        CopyArguments args)
      : base(original, parent, args)
    {
      this.SetState(original);
    }

    public KinematicNodePosition(KinematicNodePosition original)
      : base(original)
    {
      this.SetState(original);
    }

    /// <summary>
    /// The keys read here must match those written in GetObjectData, or existing serialized data
    /// stops loading.
    /// </summary>
    public KinematicNodePosition(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this._KinematicNode = info.GetValue("_KinematicNode", typeof(ObjectReference)) as ObjectReference;
      this._Value = info.GetDouble("_Value");
    }

    [KeepImplementation]
    string IPersistentObject.TypeInfo => TypeInfoString;

    [Persistent]
    ObjectReference _KinematicNode;
    /// <summary>
    /// The getter resolves the stored ObjectReference through GetSupplier, and the setter hands it
    /// to SetSupplier under the name "KinematicNode", the same name used for change notifications
    /// below.
    /// </summary>
    public virtual IKinematicNode KinematicNode
    {
      get
      {
        return this.GetSupplier<IKinematicNode>(this._KinematicNode);
      }
      set
      {
        this.SetSupplier<IKinematicNode>("KinematicNode", ref this._KinematicNode, value);
      }
    }

    [Persistent]
    double _Value;
    public virtual double Value
    {
      get
      {
        return this._Value;
      }
      set
      {
        this.SetField<double>("Value", ref this._Value, value);
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(IKinematicNodePosition);
      }
    }

    public override AutomationObject Clone()
    {
      return new KinematicNodePosition(this);
    }

    /// <summary>
    /// original must be a KinematicNodePosition; otherwise the as-cast yields null and the private
    /// overload throws on its first field access.
    /// </summary>
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      this.SetState(original as KinematicNodePosition);
    }

    /// <summary>
    /// Copies a field only when it differs, so copying an equal object raises no notifications; the
    /// reference is cloned with this object as its new holder rather than shared.
    /// </summary>
    void SetState(KinematicNodePosition original)
    {
      if (this._KinematicNode != original._KinematicNode)
      {
        this._KinematicNode = ObjectReference.Clone(original._KinematicNode, this);
        OnPropertyChanged("KinematicNode");
      }
      if (this._Value != original._Value)
      {
        this._Value = original._Value;
        OnPropertyChanged("Value");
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
      return new KinematicNodePosition(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(
        AutomationObject original,
        AutomationComposite parent,
        CopyArguments args)
    {
      // Throws InvalidCastException if original is not a KinematicNodePosition.
      return new KinematicNodePosition((KinematicNodePosition)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root,
        string name,
        InitializeArgs args)
    {
      return new KinematicNodePosition(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_KinematicNode", this._KinematicNode, typeof(ObjectReference));
      info.AddValue("_Value", this._Value);
    }

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      this._KinematicNode = ObjectReference.Read(this, reader, "_KinematicNode");
      this._Value = reader.ReadValue<double>("_Value");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      ObjectReference.Write(writer, "_KinematicNode", this._KinematicNode);
      writer.Write("_Value", this._Value);
    }

    protected override void OnRemoved(AutomationComposite obj)
    {
      ObjectReference.OnSourceRemoved(this._KinematicNode, obj);
      base.OnRemoved(obj);
    }

    /// <summary>
    /// The match is tested against the resolved KinematicNode, and the memento is created before
    /// the field is nulled, so it still holds the old reference.
    /// </summary>
    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
      if (obj == this.KinematicNode)
      {
        this.CreateMemento();
        this._KinematicNode = null;
        OnPropertyChanged("KinematicNode");
      }
    }

    /// <summary>
    /// Replaces the reference copied from the original with one resolved between the original and
    /// copy roots; original must be of this type, or the field access throws.
    /// </summary>
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      this._KinematicNode = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as KinematicNodePosition)._KinematicNode);
    }
  }
}
