/*
 * Links a parent frame reference and a geometric TCP through two ObjectReference fields, and
 * classifies that link in Type. Type checks its cases in a fixed order. First comes an
 * "IsUndefinedObject" property, then a missing TCP. Next is a non-shared TCP on the same physical
 * object. For shared TCPs, the controllers of both devices are compared. Last, it checks whether
 * the referenced object's frame chain reaches this reference's physical root. Cloning,
 * serialization, reading, writing, supplier removal and reference resolution each handle both
 * fields.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.Atoms.PhysicalObject
{
  /// <summary>
  /// Implementierung der Domänenklasse TcpReference
  /// </summary>
  [Serializable]
  public class TcpReference : FrameTcpBaseReference, ITcpReference, IPersistentObject
  {
    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get { return TypeInfoString; }
    }

    [KeepImplementation]
    public TcpReferenceType Type
    {
      get
      {
        // The first matching case wins, so reordering these checks changes the result.
        var propertyList = PropertiesRoot.Properties;
        // The key is checked before indexing; its value is cast straight to bool, so a non-bool
        // value throws.
        if (propertyList.Contains("IsUndefinedObject"))
        {
          if ((bool) propertyList["IsUndefinedObject"].Value)
            return TcpReferenceType.Undefined;
        }

        // With no TCP the link counts as a plain tool transformation, the same result as the final
        // fallback.
        if (Tcp == null)
          return TcpReferenceType.ToolTransformation;

        // object.Equals treats two nulls as equal, so a non-shared TCP with no physical object
        // also matches when this reference has none.
        if (Tcp.Type != TcpType.SharedTcp && Equals(Tcp.PhysicalObject, PhysicalObject))
          return TcpReferenceType.ToolTcpOfMachine;

        if (Tcp.Type == TcpType.SharedTcp || Tcp.Type == TcpType.SharedBaseTcp)
        {
          // Wenn der Frame und das Tcp zu verschiedenen Controllern gehören,
          // dann ist die Verbindung nur theoretisch.

          var nodeDevice = PhysicalRootObject as IActiveDevice;
          // If either object is not an active device, or either lacks a controller, the link is
          // treated as shared without further checks.
          var tcpDevice = ReferencedObject as IActiveDevice;
          if (nodeDevice == null || tcpDevice == null ||
            nodeDevice.Controller == null || tcpDevice.Controller == null)
            return TcpReferenceType.SharedTcp;

          // Example: both devices on one controller gives SharedTcp, while two different
          // controllers give Error.
          return Equals(nodeDevice.Controller, tcpDevice.Controller) ?
            TcpReferenceType.SharedTcp : TcpReferenceType.Error;
        }

        // Reached only for TCPs that are neither shared kind. If the referenced object's frame
        // chain does not pass through this reference's physical root, the result is Constrained; a
        // null referenced object skips this check.
        if (ReferencedObject != null && !ReferencedObject.GetPhysicalObjectsBetweenWorldAndMe().Contains(PhysicalRootObject))
          return TcpReferenceType.Constrained;

        return TcpReferenceType.ToolTransformation;
      }
    }

    #region Instanzattribute/Kompositionsattribute

    /// <summary>
    /// Stored as ObjectReference and resolved to the live frame reference by GetSupplier on each
    /// read of ParentFrame.
    /// </summary>
    [Persistent] private ObjectReference _ParentFrame;

    [Persistent] private ObjectReference _Tcp;

    #endregion

    #region Konstruktoren/Destruktor

    public TcpReference()
    {
    }

    public TcpReference(AutomationRoot root, AutomationComposite container, int id, string name, int index,
                        short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public TcpReference(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    public TcpReference(TcpReference original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      SetState(original);
    }

    public TcpReference(TcpReference original) :
      base(original)
    {
      SetState(original);
    }

    public TcpReference(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // The as-cast leaves the field null when the stored value is null or of another type.
      _ParentFrame = info.GetValue("_ParentFrame", typeof (ObjectReference)) as ObjectReference;
      _Tcp = info.GetValue("_Tcp", typeof (ObjectReference)) as ObjectReference;
    }

    #endregion

    #region Eigenschaften
    [Editor(typeof (AssociationEditor), typeof (System.Drawing.Design.UITypeEditor))]
    public virtual IFrameReference ParentFrame
    {
      // The supplier is looked up on every read, so the result follows whatever _ParentFrame
      // currently points at.
      get { return GetSupplier<IFrameReference>(_ParentFrame); }
      set { SetSupplier("ParentFrame", ref _ParentFrame, value); }
    }

    [Editor(typeof (AssociationEditor), typeof (System.Drawing.Design.UITypeEditor))]
    public virtual IGeometricTcp Tcp
    {
      get { return GetSupplier<IGeometricTcp>(_Tcp); }
      set { SetSupplier("Tcp", ref _Tcp, value); }
    }

    public override Type InterfaceType
    {
      get { return typeof (ITcpReference); }
    }
    #endregion

    #region Methoden

    #region Clonen des Objekts

    public override AutomationObject Clone()
    {
      return new TcpReference(this);
    }

    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      SetState(original as TcpReference);
    }

    private void SetState(TcpReference original)
    {
      // When the references differ, a new reference is built by ObjectReference.Clone with this
      // object as owner, instead of storing the original's instance.
      if (_ParentFrame != original._ParentFrame)
      {
        _ParentFrame = ObjectReference.Clone(original._ParentFrame, this);
        OnPropertyChanged("ParentFrame");
      }

      if (_Tcp != original._Tcp)
      {
        _Tcp = ObjectReference.Clone(original._Tcp, this);
        OnPropertyChanged("Tcp");
      }
    }

    #endregion

    #region Erzeugen eines Objekts mittels Factory

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name,
                                            int index, short switches, AutomationComposite parent)
    {
      return new TcpReference(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      return new TcpReference(((TcpReference) original), parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new TcpReference(root, name, args);
    }

    #endregion

    #region Serialisieren / Deserialisieren

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // Written with an explicit ObjectReference type, matching the typed GetValue in the
      // deserialization constructor.
      info.AddValue("_ParentFrame", _ParentFrame, typeof (ObjectReference));
      info.AddValue("_Tcp", _Tcp, typeof (ObjectReference));
    }

    #endregion

    #region Persistieren

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      // This object is passed as the owner of the reference being read, in the same field order as
      // OnWriting.
      _ParentFrame = ObjectReference.Read(this, reader, "_ParentFrame");
      _Tcp = ObjectReference.Read(this, reader, "_Tcp");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      ObjectReference.Write(writer, "_ParentFrame", _ParentFrame);
      ObjectReference.Write(writer, "_Tcp", _Tcp);
    }

    #endregion

    #region Destruktor

    protected override void OnRemoved(AutomationComposite obj)
    {
      // Both references are handled before the base removal logic runs.
      ObjectReference.OnSourceRemoved(_Tcp, obj);
      ObjectReference.OnSourceRemoved(_ParentFrame, obj);
      base.OnRemoved(obj);
    }

    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);

      // Compares against the resolved suppliers. A memento is taken before each field is cleared,
      // and then the change is raised. Both checks run, so an object that is both suppliers clears
      // both fields.
      if (obj == ParentFrame)
      {
        CreateMemento();
        _ParentFrame = null;
        OnPropertyChanged("ParentFrame");
      }

      if (obj == Tcp)
      {
        CreateMemento();
        _Tcp = null;
        OnPropertyChanged("Tcp");
      }
    }

    #endregion

    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot,
                                                AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      // The original must be a TcpReference; otherwise the cast gives null and reading its field
      // throws. Each reference is remapped using the copy root and the original root.
      _ParentFrame = ObjectReference.OnResolveReference(copyRoot, this, originalRoot,
                                                        (original as TcpReference)._ParentFrame);
      _Tcp = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, (original as TcpReference)._Tcp);
    }

    #endregion

    #region ReSharper generierte Felder

    private static readonly string TypeInfoString = typeof (TcpReference).FullName + ", BelneVel.AtomsImpl";

    /// <summary>
    /// Forwards the persistence index to the inherited Index.
    /// </summary>
    int IPersistentObject.Index { get { return Index; } }

    #endregion
  }
}
