/*
 * Models one piece of a controller's system software as a named module in the object store,
 * holding a component type string and the same five identifying strings a device carries. The six
 * strings are [Persistent] fields, and each is handled in four places that must list the same
 * keys. Those are GetObjectData with the serialization constructor, OnReading with OnWriting, and
 * SetState for copies. The field bus descriptions are a composition list rebuilt on each read. The
 * owning controller is not stored; it is taken from the parent in the hierarchy.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace BelneVel.Atoms.Device
{
  /// <summary>
  /// Class <c>ControllerComponent</c> represents a part of the system software, e.g. Kernel, OPC.
  /// </summary>
  [Serializable]
  public class ControllerComponent : NamedDomainModule, IPersistentObject, IControllerComponent
  {
    /// <summary>
    /// ComponentType is the one field this class has beyond the identity strings it shares with
    /// ActiveDevice. It is copied and persisted first in every path below.
    /// </summary>
    [Persistent]
    private string _ComponentType;
    /// <summary>
    /// Returns the component type
    /// </summary>
    public virtual string ComponentType
    {
      get { return _ComponentType; }
      // The name string given to SetField must equal the one raised in SetState for the same
      // property.
      set { SetField<string>( "ComponentType",  ref _ComponentType, value); }
    }

    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    /// <summary>
    /// Returns the array of all given FieldBusDescriptions
    /// </summary>
    public virtual IDomainObjectList<IFieldBusDescription> FieldBusDescriptions
    {
      get
      {
        // Each read wraps this object and the relation name "FieldBusDescriptions" in a new
        // CompositionList. The setter below ignores its value.
        return new CompositionList<IFieldBusDescription>(this, "FieldBusDescriptions");
      }
      set { }
    }

    [Persistent]
    private string _SerialNumber;
    /// <summary>
    /// Returns the serial number of the module
    /// </summary>
    public virtual string SerialNumber
    {
      get { return _SerialNumber; }
      set { SetField<string>( "SerialNumber",  ref _SerialNumber, value); }
    }

    [Persistent]
    private string _ProductName;
    /// <summary>
    /// Returns the product name of the module
    /// </summary>
    public virtual string ProductName
    {
      get { return _ProductName; }
      set { SetField<string>( "ProductName",  ref _ProductName, value); }
    }

    [Persistent]
    private string _ProductRevision;
    /// <summary>
    /// Returns the product revision of the module
    /// </summary>
    public virtual string ProductRevision
    {
      get { return _ProductRevision; }
      set { SetField<string>( "ProductRevision",  ref _ProductRevision, value); }
    }

    [Persistent]
    private string _MaterialNumber;
    /// <summary>
    /// Returns the material number of the module
    /// </summary>
    public virtual string MaterialNumber
    {
      get { return _MaterialNumber; }
      set { SetField<string>( "MaterialNumber",  ref _MaterialNumber, value); }
    }

    /// <summary>
    /// Vendor is the sixth persisted string. A new field needs entries in SetState, GetObjectData,
    /// OnReading, OnWriting and the serialization constructor.
    /// </summary>
    [Persistent]
    private string _Vendor;
    /// <summary>
    /// Returns the vendor of the module
    /// </summary>
    public virtual string Vendor
    {
      get { return _Vendor; }
      set { SetField<string>( "Vendor",  ref _Vendor, value); }
    }

    /// <summary>
    /// Returns the associated DeviceContoller that holds this ControllerComponent
    /// </summary>
    public virtual IDeviceController DeviceController
    {
      get
      {
        // Reads the hierarchy parent. The result is null when the component has no parent or the
        // parent is not an IDeviceController.
        return this.Parent as IDeviceController;
      }
    }

    #region IPersistentObject Member

    /// <summary>
    /// Persisted type info naming the "BelneVel.AtomsImpl" assembly, so renaming the class changes
    /// it.
    /// </summary>
    private static readonly String TypeInfoString = typeof(ControllerComponent).FullName + ", BelneVel.AtomsImpl";

    [KeepImplementation]
    String IPersistentObject.TypeInfo => ControllerComponent.TypeInfoString;

    #endregion

    #region AutomationObject Member

    public override Type InterfaceType
    {
      get
      {
        // Reports the interface IControllerComponent rather than the concrete class type.
        return typeof(IControllerComponent);
      }
    }

    public override AutomationObject Clone()
    {
      // Goes through the single-argument copy constructor: the base copies inherited state, then
      // the six strings are copied.
      return new ControllerComponent(this);
    }

    protected override void SetState(AutomationObject original)
    {
      // Inherited state comes first, then the private overload below copies the six fields of this
      // class.
      base.SetState(original);
      SetState(original as ControllerComponent);
    }

    private void SetState(ControllerComponent original)
    {
      // A field is assigned and PropertyChanged raised only when the value differs by string
      // equality. For example, if both objects hold "Kernel" as ComponentType, nothing is raised.
      // If the copy still holds null, it receives "Kernel" and one "ComponentType" notification.
      if (_ComponentType != original._ComponentType)
      {
        _ComponentType = original._ComponentType;
        OnPropertyChanged("ComponentType");
      }
      if (_SerialNumber != original._SerialNumber)
      {
        _SerialNumber = original._SerialNumber;
        OnPropertyChanged("SerialNumber");
      }
      if (_ProductName != original._ProductName)
      {
        _ProductName = original._ProductName;
        OnPropertyChanged("ProductName");
      }
      if (_ProductRevision != original._ProductRevision)
      {
        _ProductRevision = original._ProductRevision;
        OnPropertyChanged("ProductRevision");
      }
      if (_MaterialNumber != original._MaterialNumber)
      {
        _MaterialNumber = original._MaterialNumber;
        OnPropertyChanged("MaterialNumber");
      }
      if (_Vendor != original._Vendor)
      {
        _Vendor = original._Vendor;
        OnPropertyChanged("Vendor");
      }
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent)
    {
      // No component field is set, so all six strings start null.
      return new ControllerComponent(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      // The cast throws InvalidCastException for an original of another type.
      return new ControllerComponent((ControllerComponent)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, String name, InitializeArgs args)
    {
      return new ControllerComponent(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Base data goes first. These keys must match those the serialization constructor reads.
      base.GetObjectData(info, context);
      info.AddValue("_ComponentType", _ComponentType);
      info.AddValue("_SerialNumber", _SerialNumber);
      info.AddValue("_ProductName", _ProductName);
      info.AddValue("_ProductRevision", _ProductRevision);
      info.AddValue("_MaterialNumber", _MaterialNumber);
      info.AddValue("_Vendor", _Vendor);
    }

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      // The keys and their order mirror OnWriting, after the base reads its fields.
      this._ComponentType = reader.ReadValue<String>("_ComponentType");
      this._SerialNumber = reader.ReadValue<String>("_SerialNumber");
      this._ProductName = reader.ReadValue<String>("_ProductName");
      this._ProductRevision = reader.ReadValue<String>("_ProductRevision");
      this._MaterialNumber = reader.ReadValue<String>("_MaterialNumber");
      this._Vendor = reader.ReadValue<String>("_Vendor");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      // The key names must stay fixed once data is saved, because OnReading finds values by these
      // exact strings.
      writer.Write("_ComponentType", this._ComponentType);
      writer.Write("_SerialNumber", this._SerialNumber);
      writer.Write("_ProductName", this._ProductName);
      writer.Write("_ProductRevision", this._ProductRevision);
      writer.Write("_MaterialNumber", this._MaterialNumber);
      writer.Write("_Vendor", this._Vendor);
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Syritia.Internal.ObjectStore.Model.AutomationObject"/> class.
    /// </summary>
    public ControllerComponent()
      : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Syritia.Internal.ObjectStore.Model.AutomationObject"/> class.
    /// </summary>
    public ControllerComponent(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    /// <summary>
    /// anlegen
    /// </summary>
    /// <param name="root">root object.</param>
    /// <param name="name">Name of the new Module</param>
    /// <param name="args">Unused.</param>
    public ControllerComponent(AutomationRoot root, String name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// kopieren
    /// </summary>
    /// <param name="original">Object to copy State from.</param>
    /// <param name="parent">Parent of the cloned object</param>
    public ControllerComponent(ControllerComponent original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      // The call binds to the private SetState(ControllerComponent), so only the six strings are
      // copied here. The base constructor copies the rest.
      SetState(original);
    }

    /// <summary>
    /// klonen
    /// </summary>
    public ControllerComponent(ControllerComponent original)
      : base(original)
    {
      // base(original) copies inherited state, then SetState adds the six strings.
      SetState(original);
    }

    /// <summary>
    /// Serializationkonstruktor
    /// </summary>
    public ControllerComponent(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // GetString throws SerializationException when a key is absent, so all six keys must be
      // present in the stream.
      _ComponentType = info.GetString("_ComponentType");
      _SerialNumber = info.GetString("_SerialNumber");
      _ProductName = info.GetString("_ProductName");
      _ProductRevision = info.GetString("_ProductRevision");
      _MaterialNumber = info.GetString("_MaterialNumber");
      _Vendor = info.GetString("_Vendor");
    }

    #endregion
  }
}
