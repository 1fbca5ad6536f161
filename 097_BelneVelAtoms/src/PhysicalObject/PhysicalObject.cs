/*
 * Models a persistent physical object that owns an origin frame, a visual representation string
 * and default load data. It also owns composition lists of calibration primitives, tool TCPs,
 * geometric frames, geometric states and connections. PhysicalRootObject climbs the ownership tree
 * through physical parents. GetPhysicalObjectsBetweenWorldAndMe instead follows the parent-frame
 * chain of the first geometric state. GetHoldingMachine picks the first kinematic machine on that
 * frame chain. The three fields move through SetState during cloning, through .NET serialization
 * and through the object store's reader and writer, each keyed by its field name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Path;

namespace BelneVel.Atoms.PhysicalObject
{
  /// <summary>
  /// Implementierung der Domänenklasse PhysicalObject
  /// </summary>

  [Serializable]
  public class PhysicalObject : NamedDomainModule, IPhysicalObject, IPersistentObject
  {
    /// <summary>
    /// TypeInfo des Objektes; wird im Persistenzmechanismus benötigt.
    /// </summary>
    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get { return TypeInfoString; }
    }

    [KeepImplementation]
    public IPhysicalObject PhysicalRootObject
    {
      get
      {
        // Starts at this object and climbs while the parent is still a physical object; a parent
        // that is not one, or is null, stops the climb. Example: A inside B inside C, with C's
        // parent not physical, returns C; with no physical parent, this object itself is returned.
        IPhysicalObject physicalObject = this;
        while (physicalObject.Parent is IPhysicalObject)
          physicalObject = (IPhysicalObject) physicalObject.Parent;
        return physicalObject;
      }
    }

    [KeepImplementation]
    public IEnumerable<IPhysicalObject> GetPhysicalObjectsBetweenWorldAndMe()
    {
      // Read once into a local because every access to GeometricStates builds a new list wrapper.
      var states = GeometricStates;

      // With no geometric states the sequence is empty, not null.
      if (states.Count < 1)
        yield break;

      // Only the first state's frame chain is followed; any further states are ignored.
      var parentFrameRef = states[0].ParentFrame;
      while (parentFrameRef != null)
      {
        // Yields the owner of each frame from the nearest outward. The walk is lazy, so it runs
        // only as the caller enumerates, and it ends only when a null ParentFrame is reached.
        yield return parentFrameRef.PhysicalObject;
        parentFrameRef = parentFrameRef.GeometricState.ParentFrame;
      }
    }

    [KeepImplementation]
    public IKinematicMachine GetHoldingMachine()
    {
      // FirstOrDefault stops the lazy walk at the nearest kinematic machine and returns null when
      // the chain holds none.
      return GetPhysicalObjectsBetweenWorldAndMe().OfType<IKinematicMachine>().FirstOrDefault();
    }

    #region Instanzattribute/Kompositionsattribute

    /// <summary>
    /// These three persisted fields are copied, serialized, read and written together, always in
    /// this order.
    /// </summary>
    [Persistent] private Frame _Origin;

    [Persistent] private string _VisualRepresentation;

    [Persistent] private LoadData _DefaultLoadData;

    #endregion

    #region Konstruktoren/Destruktor

    public PhysicalObject()
    {
    }

    public PhysicalObject(AutomationRoot root, AutomationComposite container, int id, string name, int index,
                          short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public PhysicalObject(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    public PhysicalObject(PhysicalObject original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      SetState(original);
    }

    public PhysicalObject(PhysicalObject original) :
      base(original)
    {
      SetState(original);
    }

    /// <summary>
    /// Each value is read under the same key GetObjectData writes and then cast; a missing key
    /// makes SerializationInfo throw.
    /// </summary>
    public PhysicalObject(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      _Origin = (Frame) info.GetValue("_Origin", typeof (Frame));
      _VisualRepresentation = info.GetString("_VisualRepresentation");
      _DefaultLoadData = (LoadData) info.GetValue("_DefaultLoadData", typeof (LoadData));
    }

    #endregion

    #region Eigenschaften

    [TypeConverter(typeof (FrameConverter))]
    public virtual Frame Origin
    {
      get { return _Origin; }
      // Passes "Origin", the same name SetState raises, so both paths report one property name.
      set { SetField("Origin", ref _Origin, value); }
    }

    public virtual string VisualRepresentation
    {
      get { return _VisualRepresentation; }
      set { SetField("VisualRepresentation", ref _VisualRepresentation, value); }
    }

    [Editor(typeof (CompositionEditor), typeof (System.Drawing.Design.UITypeEditor))]
    public virtual IDomainObjectList<IVirtualCalibrationPrimitive> VirtualCalibrationPrimitives
    {
      // Like the other composition properties, each read returns a new wrapper over the named
      // composition.
      get { return new CompositionList<IVirtualCalibrationPrimitive>(this, "VirtualCalibrationPrimitives"); }
    }

    public virtual LoadData DefaultLoadData
    {
      get { return _DefaultLoadData; }
      set { SetField("DefaultLoadData", ref _DefaultLoadData, value); }
    }

    [Editor(typeof (CompositionEditor), typeof (System.Drawing.Design.UITypeEditor))]
    public virtual IDomainObjectList<IGeometricTcp> ToolsTcp
    {
      get { return new CompositionList<IGeometricTcp>(this, "ToolsTcp"); }
    }

    [Editor(typeof (CompositionEditor), typeof (System.Drawing.Design.UITypeEditor))]
    public virtual IDomainObjectList<IGeometricFrame> GeometricFrames
    {
      get { return new CompositionList<IGeometricFrame>(this, "GeometricFrames"); }
    }

    [Editor(typeof (CompositionEditor), typeof (System.Drawing.Design.UITypeEditor))]
    public virtual IDomainObjectList<IGeometricState> GeometricStates
    {
      get { return new CompositionList<IGeometricState>(this, "GeometricStates"); }
    }

    public virtual IDomainObjectList<IDomainObjectConnection> Connections
    {
      get { return new CompositionList<IDomainObjectConnection>(this, "Connections"); }
    }

    public override Type InterfaceType
    {
      get { return typeof (IPhysicalObject); }
    }

    #endregion

    #region Methoden

    #region Clonen des Objekts

    public override AutomationObject Clone()
    {
      return new PhysicalObject(this);
    }

    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      // The original must be a PhysicalObject; otherwise the cast yields null and the private
      // overload throws on first access.
      SetState(original as PhysicalObject);
    }

    private void SetState(PhysicalObject original)
    {
      // Each field is compared and assigned separately. If only VisualRepresentation differs,
      // exactly one change, "VisualRepresentation", is raised; the string comparison is by value.
      if (_Origin != original._Origin)
      {
        _Origin = original._Origin;
        OnPropertyChanged("Origin");
      }
      if (_VisualRepresentation != original._VisualRepresentation)
      {
        _VisualRepresentation = original._VisualRepresentation;
        OnPropertyChanged("VisualRepresentation");
      }
      if (_DefaultLoadData != original._DefaultLoadData)
      {
        _DefaultLoadData = original._DefaultLoadData;
        OnPropertyChanged("DefaultLoadData");
      }
    }

    #endregion

    #region Erzeugen eines Objekts mittels Factory

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name,
                                            int index, short switches, AutomationComposite parent)
    {
      return new PhysicalObject(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      // The cast throws InvalidCastException when original is of another type.
      return new PhysicalObject(((PhysicalObject) original), parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new PhysicalObject(root, name, args);
    }

    #endregion

    #region Serialisieren / Deserialisieren

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // These keys must match those read by the SerializationInfo constructor.
      info.AddValue("_Origin", _Origin);
      info.AddValue("_VisualRepresentation", _VisualRepresentation);
      info.AddValue("_DefaultLoadData", _DefaultLoadData);
    }

    #endregion

    #region Persistieren

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      // Base fields are read first, then these three in the order OnWriting writes them.
      _Origin = reader.ReadValue<Frame>("_Origin");
      _VisualRepresentation = reader.ReadValue<string>("_VisualRepresentation");
      _DefaultLoadData = reader.ReadValue<LoadData>("_DefaultLoadData");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      writer.Write("_Origin", _Origin);
      writer.Write("_VisualRepresentation", _VisualRepresentation);
      writer.Write("_DefaultLoadData", _DefaultLoadData);
    }

    #endregion

    #endregion

    #region ReSharper generierte Felder

    /// <summary>
    /// Computed once per type from the full type name and ", BelneVel.AtomsImpl".
    /// </summary>
    private static readonly string TypeInfoString = typeof (PhysicalObject).FullName + ", BelneVel.AtomsImpl";

    #endregion
  }
}
