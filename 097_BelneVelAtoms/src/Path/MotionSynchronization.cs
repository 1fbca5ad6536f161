/*
 * Groups motion nodes by reference into one persisted module. Its single reference list travels
 * through copying (SetState), binary serialization and object-store reading and writing under the
 * key "_Motions", and entries are pruned when a referenced node is removed as a supplier. The
 * structure mirrors the reference-list handling in MotionNode.
 */
namespace BelneVel.Atoms.Path
{
  using System;
  using System.Runtime.Serialization;
  using Syritia.Internal.ObjectStore.Data;
  using Syritia.Internal.ObjectStore.DomainObjects;
  using Syritia.Internal.ObjectStore.Model;
  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.Atoms.KinematicMachine;

  [Serializable]
  public class MotionSynchronization : NamedDomainModule, IPersistentObject, IMotionSynchronization
  {
    [Persistent]
    private ObjectReferenceList _Motions;

    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get
      {
        return TypeInfoString;
      }
    }

    public MotionSynchronization()
    {
    }

    public MotionSynchronization(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public MotionSynchronization(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    public MotionSynchronization(MotionSynchronization original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      (this).SetState(original);
    }

    public MotionSynchronization(MotionSynchronization original)
      : base(original)
    {
      (this).SetState(original);
    }

    public MotionSynchronization(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      _Motions = info.GetValue("_Motions", typeof(ObjectReferenceList)) as ObjectReferenceList;
    }

    /// <summary>
    /// Creates the list lazily on first read; each call returns a new AssociationList wrapper over
    /// the same backing list.
    /// </summary>
    public virtual IDomainObjectList<IMotionNode> Motions
    {
      get
      {
        if (_Motions == null)
        {
          _Motions = new ObjectReferenceList(this);
        }

        return new AssociationList<IMotionNode>(_Motions, "Motions");
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(IMotionSynchronization);
      }
    }

    public override AutomationObject Clone()
    {
      return new MotionSynchronization(this);
    }

    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      (this).SetState(original as MotionSynchronization);
    }

    /// <summary>
    /// Copies only when the list reference differs from the original's, passing this module to
    /// ObjectReferenceList.Clone and then notifying "Motions". The protected overload above needs
    /// original to be a MotionSynchronization, or this typed call throws.
    /// </summary>
    private void SetState(MotionSynchronization original)
    {
      if (_Motions != original._Motions)
      {
        _Motions = ObjectReferenceList.Clone(original._Motions, this, _Motions);
        (this).OnPropertyChanged("Motions");
      }
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
      return new MotionSynchronization(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      return new MotionSynchronization((MotionSynchronization)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new MotionSynchronization(root, name, args);
    }

    /// <summary>
    /// The "_Motions" key must match the one read in the serialization constructor.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_Motions", _Motions, typeof(ObjectReferenceList));
    }

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      _Motions = ObjectReferenceList.Read(this, reader, "_Motions");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      ObjectReferenceList.Write(writer, "_Motions", _Motions);
    }

    /// <summary>
    /// The list reacts to the removal before the base class does.
    /// </summary>
    protected override void OnRemoved(AutomationComposite obj)
    {
      ObjectReferenceList.OnSourceRemoved(_Motions, obj);
      base.OnRemoved(obj);
    }

    /// <summary>
    /// After the base runs, a motion node still in the list is removed, with CreateMemento called
    /// first; a list that was never created is skipped.
    /// </summary>
    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
      if (_Motions != null && _Motions.Contains(obj))
      {
        (this).CreateMemento();
        _Motions.Remove(obj);
      }
    }

    /// <summary>
    /// Original must be a MotionSynchronization; the resolved list replaces the current _Motions.
    /// </summary>
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      _Motions = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as MotionSynchronization)._Motions);
    }
    /// <summary>
    /// Full type name plus the BelneVel.AtomsImpl assembly name, returned by the explicit TypeInfo
    /// property.
    /// </summary>
    private static readonly string TypeInfoString = typeof(MotionSynchronization).FullName + ", BelneVel.AtomsImpl";
  }
}
