/*
 * Models a device in the object store by adding five identifying strings to a physical object:
 * serial number, product name, product revision, material number and vendor. Each string sits in a
 * [Persistent] field and moves along three paths that must stay in step. GetObjectData and the
 * serialization constructor handle SerializationInfo. OnReading and OnWriting handle the store's
 * field reader and writer. SetState, called by the clone and copy constructors, handles copying.
 * The child interfaces and the owning controller are not kept in fields; their getters build or
 * look them up on every access.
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
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Atoms.Extensions;

namespace BelneVel.Atoms.Device
{
/// <summary>
  /// Class <c>ActiveDevice</c> represents a controller.
  /// </summary>
  [Serializable]
  public class ActiveDevice : PhysicalObject.PhysicalObject, IPersistentObject, IActiveDevice
  {
    /// <summary>
    /// The setter passes the property's own name as a string to SetField, and SetState raises the
    /// same name, so renaming the property means changing both strings.
    /// </summary>
    [Persistent]
    private string _SerialNumber;
    /// <summary>
    /// Returns the serial number of the module
    /// </summary>
    public virtual string SerialNumber
    {
      get { return _SerialNumber; }
      set { SetField<string>("SerialNumber",  ref _SerialNumber, value); }
    }

    [Persistent]
    private string _ProductName;
    /// <summary>
    /// Returns the product name of the module
    /// </summary>
    public virtual string ProductName
    {
      get { return _ProductName; }
      set { SetField<string>("ProductName",  ref _ProductName, value); }
    }

    [Persistent]
    private string _ProductRevision;
    /// <summary>
    /// Returns the product revision of the module
    /// </summary>
    public virtual string ProductRevision
    {
      get { return _ProductRevision; }
      set { SetField<string>("ProductRevision",  ref _ProductRevision, value); }
    }

    [Persistent]
    private string _MaterialNumber;
    /// <summary>
    /// Returns the material number of the module
    /// </summary>
    public virtual string MaterialNumber
    {
      get { return _MaterialNumber; }
      set { SetField<string>("MaterialNumber",  ref _MaterialNumber, value); }
    }

    /// <summary>
    /// Vendor is the last of the five strings. A new field must also be added to SetState,
    /// GetObjectData, OnReading, OnWriting and the serialization constructor, or it will not be
    /// copied or saved.
    /// </summary>
    [Persistent]
    private string _Vendor;
    /// <summary>
    /// Returns the vendor of the module
    /// </summary>
    public virtual string Vendor
    {
      get { return _Vendor; }
      set { SetField<string>("Vendor",  ref _Vendor, value); }
    }

    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    /// <summary>
    /// Returns the exchange interface of the module
    /// </summary>
    public virtual IDomainObjectList<IDeviceInterface> DeviceInterfaces
    {
      get
      {
        // Each read builds a new CompositionList over this object and the relation name
        // "DeviceInterfaces". Nothing here caches the children.
        return new CompositionList<IDeviceInterface>(this, "DeviceInterfaces");
      }
    }

    public virtual IDeviceController Controller
    {
      // Looks up the consumer under the relation name "Controller" on every read. There is no
      // backing field, so this class neither copies nor serializes the value.
      get { return this.GetConsumer<IDeviceController>("Controller"); }
    }

    #region IPersistentObject Member

    /// <summary>
    /// The type name pairs this class's name with the "BelneVel.AtomsImpl" assembly name, not the
    /// assembly this file is built into, so renaming the class changes the persisted type info.
    /// </summary>
    private static readonly String TypeInfoString = typeof(ActiveDevice).FullName + ", BelneVel.AtomsImpl";

    [KeepImplementation]
    String IPersistentObject.TypeInfo => ActiveDevice.TypeInfoString;

    #endregion

    #region AutomationObject Member

    public override Type InterfaceType
    {
      get
      {
        // Reports IActiveDevice, the interface, rather than the concrete class type.
        return typeof(IActiveDevice);
      }
    }

    public override AutomationObject Clone()
    {
      // Uses the one-argument copy constructor, which copies inherited state through
      // base(original) and then the five strings.
      return new ActiveDevice(this);
    }

    protected override void SetState(AutomationObject original)
    {
      // Inherited fields are copied first, then the private overload copies this class's own
      // fields.
      base.SetState(original);
      SetState(original as ActiveDevice);
    }

    private void SetState(ActiveDevice original)
    {
      // Each field is assigned and announced only when it differs, using string value equality, so
      // an equal value raises no PropertyChanged. For example, on a fresh copy whose fields are
      // null, an original SerialNumber of "A1" differs, so it is assigned and "SerialNumber" is
      // raised. A null original value raises nothing.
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
      // Builds an instance from the store's raw coordinates. No device field is set, so all five
      // strings start null.
      return new ActiveDevice(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      // The cast throws InvalidCastException when original is another type. Otherwise the copy
      // constructor takes parent and args and copies the five strings.
      return new ActiveDevice((ActiveDevice)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, String name, InitializeArgs args)
    {
      return new ActiveDevice(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // These keys must match the ones the serialization constructor reads. Base data is added
      // first.
      base.GetObjectData(info, context);
      info.AddValue("_SerialNumber", _SerialNumber);
      info.AddValue("_ProductName", _ProductName);
      info.AddValue("_ProductRevision", _ProductRevision);
      info.AddValue("_MaterialNumber", _MaterialNumber);
      info.AddValue("_Vendor", _Vendor);
    }

    protected override void OnReading(IFieldReader reader)
    {
      // Reads the same keys OnWriting writes, after the base class has read its own.
      base.OnReading(reader);
      this._SerialNumber = reader.ReadValue<String>("_SerialNumber");
      this._ProductName = reader.ReadValue<String>("_ProductName");
      this._ProductRevision = reader.ReadValue<String>("_ProductRevision");
      this._MaterialNumber = reader.ReadValue<String>("_MaterialNumber");
      this._Vendor = reader.ReadValue<String>("_Vendor");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      // The key names equal the field names and must stay fixed once data is saved, because
      // OnReading looks values up by these strings.
      base.OnWriting(writer);
      writer.Write("_SerialNumber", this._SerialNumber);
      writer.Write("_ProductName", this._ProductName);
      writer.Write("_ProductRevision", this._ProductRevision);
      writer.Write("_MaterialNumber", this._MaterialNumber);
      writer.Write("_Vendor", this._Vendor);
    }

    protected override void OnRemoved(AutomationComposite obj)
    {
      // Only forwards to the base. This class adds nothing on removal, on supplier removal or when
      // references are resolved.
      base.OnRemoved(obj);
    }

    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
    }

    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Syritia.Internal.ObjectStore.Model.AutomationObject"/> class.
    /// </summary>
    public ActiveDevice()
      : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Syritia.Internal.ObjectStore.Model.AutomationObject"/> class.
    /// </summary>
    public ActiveDevice(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    /// <summary>
    /// anlegen
    /// </summary>
    /// <param name="root">root object.</param>
    /// <param name="name">Name of the new Module</param>
    /// <param name="args">Unused.</param>
    public ActiveDevice(AutomationRoot root, String name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// kopieren
    /// </summary>
    /// <param name="original">Object to copy State from.</param>
    /// <param name="parent">Parent of the cloned object</param>
    public ActiveDevice(ActiveDevice original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      // Overload resolution picks the private SetState(ActiveDevice), so only the five strings are
      // copied here. The base constructor has already copied inherited state.
      SetState(original);
    }

    /// <summary>
    /// klonen
    /// </summary>
    public ActiveDevice(ActiveDevice original)
      : base(original)
    {
      // Here too, base(original) copies inherited state and SetState copies the five strings.
      SetState(original);
    }

    /// <summary>
    /// Serializationkonstruktor
    /// </summary>
    public ActiveDevice(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // GetString throws SerializationException when a key is missing, so data saved without these
      // five keys cannot be loaded through this constructor.
      _SerialNumber = info.GetString("_SerialNumber");
      _ProductName = info.GetString("_ProductName");
      _ProductRevision = info.GetString("_ProductRevision");
      _MaterialNumber = info.GetString("_MaterialNumber");
      _Vendor = info.GetString("_Vendor");
    }

    #endregion
  }
}
