/*
 * Holds one persisted double distance for a path node, and exposes the node's child actions as a
 * composition list, the motion node that consumes it, and its parent when that parent is a path.
 * The distance moves through three routes. SetState copies it during cloning and copy
 * construction. GetObjectData and the SerializationInfo constructor carry it through .NET
 * serialization. OnReading and OnWriting carry it through the object store's field reader and
 * writer. Each route uses the key "_Distance", so renaming it on one side breaks the round trip on
 * that route. The Create overloads mirror the constructors one to one.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;

namespace BelneVel.Atoms.Path
{
  /// <summary>
  /// Implementierung der Domänenklasse ActionNode.
  /// </summary>

  [Serializable]
  public class ActionNode : NamedDomainObject, IActionNode, IPersistentObject
  {
    /// <summary>
    /// TypeInfo des Objektes; wird im Persistenzmechanismus benötigt.
    /// </summary>
    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get
      {
        // Returns the string built once in TypeInfoString, so every instance reports the same type
        // and assembly text.
        return TypeInfoString;
      }
    }

    #region Instanzattribute/Kompositionsattribute

    /// <summary>
    /// Only value this class adds to its base; it starts at 0.0 and is kept in step by SetState,
    /// GetObjectData, OnReading and OnWriting.
    /// </summary>
    [Persistent]
    private double _Distance;

    #endregion

    #region Konstruktoren/Destruktor

    public ActionNode()
    {
    }

    public ActionNode(AutomationRoot root, AutomationComposite container, int id, string name,
                      int index, short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public ActionNode(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// The base constructor copies inherited state first; SetState then copies the distance and may
    /// raise a "Distance" change on the new object.
    /// </summary>
    public ActionNode(ActionNode original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      SetState(original);
    }

    public ActionNode (ActionNode original) : 
      base(original)
    {
      SetState(original);
    }

    /// <summary>
    /// SerializationInfo.GetDouble throws a SerializationException if "_Distance" is absent, so the
    /// stream must have been written by GetObjectData below.
    /// </summary>
    public ActionNode(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      _Distance = info.GetDouble("_Distance");
    }

    #endregion

    #region Eigenschaften

    public virtual double Distance
    {
      get
      {
        return _Distance;
      }
      set
      {
        // The name passed here is the same "Distance" that SetState raises, so listeners see one
        // property name for both kinds of change.
        SetField("Distance", ref _Distance, value);
      }
    }

    [Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public virtual IDomainObjectList<IAction> Actions
    {
      get
      {
        // Each read builds a new list wrapper bound to this object and the composition "Actions",
        // so two reads are not the same instance.
        return new CompositionList<IAction>(this, "Actions");
      }
    }

    public virtual IMotionNode MotionNode
    {
      get
      {
        return GetConsumer<IMotionNode>("MotionNode");
      }
    }

    public virtual IPath Path
    {
      get
      {
        // Yields null when the parent is absent or is not an IPath, rather than throwing.
        return Parent as IPath;
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(IActionNode);
      }
    }
    #endregion

    #region Methoden

    #region Clonen des Objekts

    public override AutomationObject Clone()
    {
      // Uses the single-argument copy constructor, so no new parent or copy arguments are
      // involved.
      return new ActionNode(this);
    }

    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      // The original must be an ActionNode; any other type makes the cast null and the private
      // overload then throws a NullReferenceException.
      SetState(original as ActionNode);
    }

    private void SetState(ActionNode original)
    {
      // Assigns and notifies only on a difference: original 2.5 against 0.0 copies 2.5 and raises
      // "Distance", while 2.5 against 2.5 raises nothing.
      if (_Distance != original._Distance)
      {
        _Distance = original._Distance;
        OnPropertyChanged("Distance");
      }
    }
    #endregion

    #region Erzeugen eines Objekts mittels Factory

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name,
                                            int index, short switches, AutomationComposite parent)
    {
      return new ActionNode(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      // The direct cast throws InvalidCastException when original is not an ActionNode.
      return new ActionNode(((ActionNode)original), parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new ActionNode(root, name, args);
    }
    #endregion

    #region Serialisieren / Deserialisieren

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_Distance", _Distance);
    }
    #endregion

    #region Persistieren

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      // Base fields are read before this one, in the same order that OnWriting writes them.
      _Distance = reader.ReadValue<double>("_Distance");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      writer.Write("_Distance", _Distance);
    }

    #endregion

    #region Destruktor
    /// <summary>
    /// Adds nothing to the base; this class keeps no object references of its own that would need
    /// clearing.
    /// </summary>
    protected override void OnRemoved(AutomationComposite obj)
    {
      base.OnRemoved(obj);
    }

    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
    }
    #endregion

    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
    }

    #endregion

    #region ReSharper generierte Felder
    /// <summary>
    /// Built once per type as the full type name followed by ", BelneVel.AtomsImpl".
    /// </summary>
    private static readonly string TypeInfoString = typeof (ActionNode).FullName + ", BelneVel.AtomsImpl";
    #endregion
  }
}
