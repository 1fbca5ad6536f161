/*
 * Models one node of a motion path as a persisted domain object. It holds plain settings
 * (approximation, interpolation, offset, relative flag, a Cartesian target frame and its flag)
 * plus references to action nodes, profile nodes, a position and a motion descriptor. Frame and
 * TCP references are read through the parent path rather than stored. Each field travels through
 * three channels that must stay in step: copy constructors via SetState, binary serialization via
 * GetObjectData and the info constructor, and the object store via OnWriting and OnReading.
 * OnRemoved, OnSupplierRemoved and OnResolveReferences update the reference fields when related
 * objects are removed or a copy's references are resolved.
 */
namespace BelneVel.Atoms.Path
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Runtime.Serialization;
  using Syritia.Internal.ObjectStore.Data;
  using Syritia.Internal.ObjectStore.DomainObjects;
  using Syritia.Internal.ObjectStore.Model;
  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.Atoms.Actions;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.Atoms.PhysicalObject;

  [Serializable]
  public class MotionNode : NamedDomainObject, IPersistentObject, IMotionNode
  {
    [Persistent]
    private ObjectReferenceList _ActionNodes;
    [Persistent]
    private ApproximationDescription _ApproximationDescription;
    [Persistent]
    private InterpolationType _InterpolationType;
    [Persistent]
    private Frame _Offset;
    [Persistent]
    private ObjectReferenceList _ProfileNodes;
    [Persistent]
    private bool _Relative;

    /// <summary>
    /// Returns null when the parent is not an IPath, because Path is just the parent cast;
    /// TcpReference below follows the same rule.
    /// </summary>
    [KeepImplementation]
    public virtual IFrameReference FrameReference
    {
      get
      {
        return (this.Path != null) ? this.Path.FrameReference : null;
      }
    }

    [KeepImplementation]
    public virtual ITcpReference TcpReference
    {
      get
      {
        return (this.Path != null) ? this.Path.TcpReference : null;
      }
    }

    public MotionNode()
    {
    }

    public MotionNode(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public MotionNode(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    public MotionNode(MotionNode original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      (this).SetState(original);
    }

    public MotionNode(MotionNode original)
      : base(original)
    {
      (this).SetState(original);
    }

    public MotionNode(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      _ActionNodes = info.GetValue("_ActionNodes", typeof(ObjectReferenceList)) as ObjectReferenceList;
      _ApproximationDescription = (ApproximationDescription)info.GetValue("_ApproximationDescription", typeof(ApproximationDescription));
      _InterpolationType = (InterpolationType)info.GetValue("_InterpolationType", typeof(InterpolationType));
      _Offset = (Frame)info.GetValue("_Offset", typeof(Frame));
      _ProfileNodes = info.GetValue("_ProfileNodes", typeof(ObjectReferenceList)) as ObjectReferenceList;
      _Relative = info.GetBoolean("_Relative");
      _Position = info.GetValue("_Position", typeof(ObjectReference)) as ObjectReference;
      _MotionDescriptor = info.GetValue("_MotionDescriptor", typeof(ObjectReference)) as ObjectReference;
      _CartesianPosition = (Frame)info.GetValue("_CartesianPosition", typeof(Frame));
      _IsCartesian = info.GetBoolean("_IsCartesian");
    }

    /// <summary>
    /// Creates the backing reference list on first access so it is never null afterwards, then
    /// wraps it in a fresh AssociationList on every call, tied to the "ActionNodes" name;
    /// ProfileNodes below works the same way.
    /// </summary>
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<IActionNode> ActionNodes
    {
      get
      {
        if (_ActionNodes == null)
        {
          _ActionNodes = new ObjectReferenceList(this);
        }

        return new AssociationList<IActionNode>(_ActionNodes, "ActionNodes");
      }
    }

    public virtual ApproximationDescription ApproximationDescription
    {
      get
      {
        return _ApproximationDescription;
      }

      set
      {
        (this).SetField(nameof(ApproximationDescription), ref _ApproximationDescription, value);
      }
    }

    public virtual InterpolationType InterpolationType
    {
      get
      {
        return _InterpolationType;
      }

      set
      {
        (this).SetField(nameof(InterpolationType), ref _InterpolationType, value);
      }
    }

    public virtual Frame Offset
    {
      get
      {
        return _Offset;
      }

      set
      {
        (this).SetField(nameof(Offset), ref _Offset, value);
      }
    }

    /// <summary>
    /// No path is stored on the node: this is the parent object if that parent implements IPath,
    /// otherwise null.
    /// </summary>
    public virtual IPath Path
    {
      get
      {
        return (this.Parent as IPath);
      }
    }

    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<IProfileNode> ProfileNodes
    {
      get
      {
        if (_ProfileNodes == null)
        {
          _ProfileNodes = new ObjectReferenceList(this);
        }

        return new AssociationList<IProfileNode>(_ProfileNodes, "ProfileNodes");
      }
    }

    public virtual bool Relative
    {
      get
      {
        return _Relative;
      }

      set
      {
        (this).SetField(nameof(Relative), ref _Relative, value);
      }
    }

    /// <summary>
    /// Still serialized, copied and cleared on supplier removal just like MotionDescriptor, even
    /// though the Obsolete attribute points callers to CartesianPosition and AxesPositions; the
    /// getter resolves the stored reference through GetSupplier.
    /// </summary>
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    [Obsolete("Use CartesianPosition and AxesPositions instead. Will be removed in 3.0.")]
    public virtual IBasePosition Position
    {
      get
      {
        return (this).GetSupplier<IBasePosition>(_Position);
      }

      set
      {
        (this).SetSupplier(nameof(Position), ref _Position, value);
      }
    }

    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    public virtual IMotionDescriptor MotionDescriptor
    {
      get
      {
        return (this).GetSupplier<IMotionDescriptor>(_MotionDescriptor);
      }

      set
      {
        (this).SetSupplier(nameof(MotionDescriptor), ref _MotionDescriptor, value);
      }
    }

    public virtual Frame CartesianPosition
    {
      get
      {
        return _CartesianPosition;
      }

      set
      {
        (this).SetField(nameof(CartesianPosition), ref _CartesianPosition, value);
      }
    }

    public virtual bool IsCartesian
    {
      get
      {
        return _IsCartesian;
      }

      set
      {
        (this).SetField(nameof(IsCartesian), ref _IsCartesian, value);
      }
    }

    /// <summary>
    /// Has no backing field: each read builds a new CompositionList over this node, keyed by the
    /// "AxesPositions" name.
    /// </summary>
    public virtual IDomainObjectList<IKinematicNodePosition> AxesPositions
    {
      get
      {
        return new CompositionList<IKinematicNodePosition>(this, "AxesPositions");
      }

      set
      {
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(IMotionNode);
      }
    }

    /// <summary>
    /// Uses the single-argument copy constructor, so the clone gets base-level copying plus every
    /// field via SetState, but no parent or copy arguments.
    /// </summary>
    public override AutomationObject Clone()
    {
      return new MotionNode(this);
    }

    /// <summary>
    /// Copies base state first, then this class's fields. The original must be a MotionNode:
    /// otherwise the cast yields null and the typed overload throws on its first field access.
    /// </summary>
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      (this).SetState(original as MotionNode);
    }

    /// <summary>
    /// Copies each field only when it differs from the original, then raises a change notification
    /// under the property's name, so a node already equal to its source raises none. Reference
    /// lists and references go through ObjectReferenceList.Clone or ObjectReference.Clone with this
    /// node passed in, while plain values and frames are assigned directly. Example: if only
    /// _Relative differs, exactly one "Relative" notification fires.
    /// </summary>
    private void SetState(MotionNode original)
    {
      if (_ActionNodes != original._ActionNodes)
      {
        _ActionNodes = ObjectReferenceList.Clone(original._ActionNodes, this, _ActionNodes);
        (this).OnPropertyChanged("ActionNodes");
      }

      if (_ApproximationDescription != original._ApproximationDescription)
      {
        _ApproximationDescription = original._ApproximationDescription;
        (this).OnPropertyChanged("ApproximationDescription");
      }

      if (_InterpolationType != original._InterpolationType)
      {
        _InterpolationType = original._InterpolationType;
        (this).OnPropertyChanged("InterpolationType");
      }

      if (_Offset != original._Offset)
      {
        _Offset = original._Offset;
        (this).OnPropertyChanged("Offset");
      }

      if (_ProfileNodes != original._ProfileNodes)
      {
        _ProfileNodes = ObjectReferenceList.Clone(original._ProfileNodes, this, _ProfileNodes);
        (this).OnPropertyChanged("ProfileNodes");
      }

      if (_Relative != original._Relative)
      {
        _Relative = original._Relative;
        (this).OnPropertyChanged("Relative");
      }

      if (_Position != original._Position)
      {
        _Position = ObjectReference.Clone(original._Position, this);
        (this).OnPropertyChanged("Position");
      }

      if (_MotionDescriptor != original._MotionDescriptor)
      {
        _MotionDescriptor = ObjectReference.Clone(original._MotionDescriptor, this);
        (this).OnPropertyChanged("MotionDescriptor");
      }

      if (_CartesianPosition != original._CartesianPosition)
      {
        _CartesianPosition = original._CartesianPosition;
        (this).OnPropertyChanged("CartesianPosition");
      }

      if (_IsCartesian != original._IsCartesian)
      {
        _IsCartesian = original._IsCartesian;
        (this).OnPropertyChanged("IsCartesian");
      }
    }

    /// <summary>
    /// The three Create overloads let any instance act as a factory for new MotionNode objects by
    /// forwarding to the matching constructor. The copy overload casts original directly and so
    /// throws if it is not a MotionNode.
    /// </summary>
    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
      return new MotionNode(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      return new MotionNode((MotionNode)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new MotionNode(root, name, args);
    }

    /// <summary>
    /// Writes every field under its own name as the key. The serialization constructor reads the
    /// same keys, so renaming a key or adding a field means changing both, or deserialization fails
    /// on the missing entry.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_ActionNodes", _ActionNodes, typeof(ObjectReferenceList));
      info.AddValue("_ApproximationDescription", _ApproximationDescription);
      info.AddValue("_InterpolationType", _InterpolationType);
      info.AddValue("_Offset", _Offset);
      info.AddValue("_ProfileNodes", _ProfileNodes, typeof(ObjectReferenceList));
      info.AddValue("_Relative", _Relative);
      info.AddValue("_Position", _Position, typeof(ObjectReference));
      info.AddValue("_MotionDescriptor", _MotionDescriptor, typeof(ObjectReference));
      info.AddValue("_CartesianPosition", _CartesianPosition);
      info.AddValue("_IsCartesian", _IsCartesian);
    }

    /// <summary>
    /// Reads fields from the object store under the same keys that OnWriting uses, after the base
    /// class has read its own. Reference fields go through ObjectReference.Read or
    /// ObjectReferenceList.Read with this node passed in.
    /// </summary>
    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      _ActionNodes = ObjectReferenceList.Read(this, reader, "_ActionNodes");
      _ApproximationDescription = reader.ReadValue<ApproximationDescription>("_ApproximationDescription");
      _InterpolationType = reader.ReadValue<InterpolationType>("_InterpolationType");
      _Offset = reader.ReadValue<Frame>("_Offset");
      _ProfileNodes = ObjectReferenceList.Read(this, reader, "_ProfileNodes");
      _Relative = reader.ReadValue<bool>("_Relative");
      _Position = ObjectReference.Read(this, reader, "_Position");
      _MotionDescriptor = ObjectReference.Read(this, reader, "_MotionDescriptor");
      _CartesianPosition = reader.ReadValue<Frame>("_CartesianPosition");
      _IsCartesian = reader.ReadValue<bool>("_IsCartesian");
    }

    /// <summary>
    /// Writes in the same order and under the same keys that OnReading expects; keep the two
    /// aligned when adding a field.
    /// </summary>
    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      ObjectReferenceList.Write(writer, "_ActionNodes", _ActionNodes);
      writer.Write("_ApproximationDescription", _ApproximationDescription);
      writer.Write("_InterpolationType", _InterpolationType);
      writer.Write("_Offset", _Offset);
      ObjectReferenceList.Write(writer, "_ProfileNodes", _ProfileNodes);
      writer.Write("_Relative", _Relative);
      ObjectReference.Write(writer, "_Position", _Position);
      ObjectReference.Write(writer, "_MotionDescriptor", _MotionDescriptor);
      writer.Write("_CartesianPosition", _CartesianPosition);
      writer.Write("_IsCartesian", _IsCartesian);
    }

    /// <summary>
    /// Lets each of the four reference fields react to the removal before the base class handles
    /// it, the reverse of the base-first order used in the other overrides.
    /// </summary>
    protected override void OnRemoved(AutomationComposite obj)
    {
      ObjectReference.OnSourceRemoved(_MotionDescriptor, obj);
      ObjectReference.OnSourceRemoved(_Position, obj);
      ObjectReferenceList.OnSourceRemoved(_ProfileNodes, obj);
      ObjectReferenceList.OnSourceRemoved(_ActionNodes, obj);
      base.OnRemoved(obj);
    }

    /// <summary>
    /// Runs after the base class and drops every reference to the removed supplier. CreateMemento
    /// is called immediately before each change, so a node holding the supplier in several members
    /// calls it once per affected member.
    /// </summary>
    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
      if (_ActionNodes != null && _ActionNodes.Contains(obj))
      {
        (this).CreateMemento();
        _ActionNodes.Remove(obj);
      }

      if (_ProfileNodes != null && _ProfileNodes.Contains(obj))
      {
        (this).CreateMemento();
        _ProfileNodes.Remove(obj);
      }

      // Compares against the resolved Position getter, not the raw _Position reference, then nulls
      // the field and raises a notification; MotionDescriptor below is handled the same way.
      if (obj == Position)
      {
        (this).CreateMemento();
        _Position = null;
        (this).OnPropertyChanged("Position");
      }

      if (obj == MotionDescriptor)
      {
        (this).CreateMemento();
        _MotionDescriptor = null;
        (this).OnPropertyChanged("MotionDescriptor");
      }
    }

    /// <summary>
    /// Replaces each reference field with the result resolved from the original's matching field
    /// against both roots. The original must be a MotionNode, or the as-cast yields null and the
    /// field access throws. Only the four reference fields are handled here; plain value fields are
    /// left as they are.
    /// </summary>
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      _ActionNodes = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as MotionNode)._ActionNodes);
      _ProfileNodes = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, (original as MotionNode)._ProfileNodes);
      _Position = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as MotionNode)._Position);
      _MotionDescriptor = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as MotionNode)._MotionDescriptor);
    }
    /// <summary>
    /// Full type name plus the BelneVel.AtomsImpl assembly name, computed once and returned by the
    /// explicit IPersistentObject.TypeInfo property below.
    /// </summary>
    private static readonly string TypeInfoString = typeof(MotionNode).FullName + ", BelneVel.AtomsImpl";

    [Persistent]
    private ObjectReference _Position;

    [Persistent]
    private ObjectReference _MotionDescriptor;

    [Persistent]
    private Frame _CartesianPosition;

    [Persistent]
    private bool _IsCartesian;

    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get
      {
        return TypeInfoString;
      }
    }
  }
}
