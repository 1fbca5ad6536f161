/*
 * Persistent model of a controller: identifiers, address, firmware, language, product data and an
 * out-of-date flag, plus named child collections and references to other objects. Owned children
 * are not kept in fields; each collection getter wraps this object in a new CompositionList under
 * a role name on every read. The two reference lists, ActiveDevices and SafetySlaves, are
 * ObjectReferenceList fields. They are created lazily, copied with ObjectReferenceList.Clone,
 * re-resolved after copies and pruned when referenced objects go away. Every stored field passes
 * through both storage paths, SerializationInfo and the field reader and writer, under the same
 * underscore keys.
 */
using Syritia.Atom;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace BelneVel.Atoms.Device
{
  [Serializable]
  public class DeviceController : NamedDomainModule, IDeviceController, INamedDomainModule, IDomainModule, IDomainObject, INamedDomainObject, INotifyPropertyChanged, IProductData, IPersistentObject
  {
    /// <summary>
    /// Full type name plus a fixed assembly part, returned unchanged by the explicit TypeInfo
    /// implementation below.
    /// </summary>
    private static readonly string TypeInfoString = typeof (DeviceController).FullName + ", BelneVel.AtomsImpl";
    [Persistent]
    private string _Identifier;
    [Persistent]
    private string _BaseAddress;
    [Persistent]
    private string _FirmwareVersion;
    [Persistent]
    private string _Language;
    [Persistent]
    private bool _IsOutOfDate;
    [Persistent]
    private string _ControllerType;
    [Persistent]
    private string _ControllerGeneration;
    /// <summary>
    /// Backing stores for the ActiveDevices and SafetySlaves association lists. Each stays null
    /// until its getter, a load path or a copy fills it, so the code that handles them checks for
    /// null or creates them first.
    /// </summary>
    [Persistent]
    private ObjectReferenceList _ActiveDevices;
    [Persistent]
    private ObjectReferenceList _SafetySlaves;
    [Persistent]
    private string _SerialNumber;
    [Persistent]
    private string _ProductName;
    [Persistent]
    private string _ProductRevision;
    [Persistent]
    private string _MaterialNumber;
    [Persistent]
    private string _Vendor;
    /// <summary>
    /// Default for newly built objects. The deserialization constructor and OnReading overwrite it
    /// with the stored value, and copies take the original's value through SetState.
    /// </summary>
    [Persistent]
    private string _FirmwareType = "KSS";

    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get
      {
        return DeviceController.TypeInfoString;
      }
    }

    public DeviceController()
    {
    }

    public DeviceController(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    /// <summary>
    /// Only this creation path builds the SafetyDescription child at once. The other constructors
    /// leave it to the lazy check in the SafetyDescription getter.
    /// </summary>
    public DeviceController(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
      this.InitializeComposition("SafetyDescription", typeof (IControllerSafetyDescription), 1);
    }

    /// <summary>
    /// Copy constructor used by Create(original, parent, args). After the base copy, SetState
    /// copies every field and clones both reference lists.
    /// </summary>
    public DeviceController(DeviceController original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      this.SetState((AutomationObject) original);
    }

    public DeviceController(DeviceController original)
      : base(original)
    {
      this.SetState((AutomationObject) original);
    }

    /// <summary>
    /// Reads keys in the same order GetObjectData writes them. The two reference lists come back
    /// through GetValue with an as-cast, which leaves null when the stored entry was null. The lazy
    /// getters then replace such a null with an empty list on first read.
    /// </summary>
    public DeviceController(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this._Identifier = info.GetString("_Identifier");
      this._BaseAddress = info.GetString("_BaseAddress");
      this._FirmwareVersion = info.GetString("_FirmwareVersion");
      this._FirmwareType = info.GetString("_FirmwareType");
      this._Language = info.GetString("_Language");
      this._IsOutOfDate = info.GetBoolean("_IsOutOfDate");
      this._ControllerType = info.GetString("_ControllerType");
      this._ControllerGeneration = info.GetString("_ControllerGeneration");
      this._ActiveDevices = info.GetValue("_ActiveDevices", typeof (ObjectReferenceList)) as ObjectReferenceList;
      this._SafetySlaves = info.GetValue("_SafetySlaves", typeof (ObjectReferenceList)) as ObjectReferenceList;
      this._SerialNumber = info.GetString("_SerialNumber");
      this._ProductName = info.GetString("_ProductName");
      this._ProductRevision = info.GetString("_ProductRevision");
      this._MaterialNumber = info.GetString("_MaterialNumber");
      this._Vendor = info.GetString("_Vendor");
    }

    /// <summary>
    /// ReadOnly(true) only affects designers and property grids built on System.ComponentModel.
    /// Code can still assign through the setter.
    /// </summary>
    [ReadOnly(true)]
    public virtual string Identifier
    {
      get
      {
        return this._Identifier;
      }
      set
      {
        this.SetField<string>("Identifier", ref this._Identifier, value);
      }
    }

    public virtual string BaseAddress
    {
      get
      {
        return this._BaseAddress;
      }
      set
      {
        this.SetField<string>("BaseAddress", ref this._BaseAddress, value);
      }
    }

    /// <summary>
    /// Each read returns a new CompositionList over the "FieldBusNodes" role, so two reads never
    /// give the same wrapper instance. The same holds for every CompositionList getter below.
    /// </summary>
    [Editor(typeof (CompositionEditor), typeof (UITypeEditor))]
    public virtual IDomainObjectList<IFieldBusNode> FieldBusNodes
    {
      get
      {
        return new CompositionList<IFieldBusNode>(this, "FieldBusNodes");
      }
    }

    public virtual string FirmwareType
    {
      get
      {
        return this._FirmwareType;
      }
      set
      {
        this.SetField<string>("FirmwareType", ref this._FirmwareType, value);
      }
    }

    public virtual string FirmwareVersion
    {
      get
      {
        return this._FirmwareVersion;
      }
      set
      {
        this.SetField<string>("FirmwareVersion", ref this._FirmwareVersion, value);
      }
    }

    public virtual string Language
    {
      get
      {
        return this._Language;
      }
      set
      {
        this.SetField<string>("Language", ref this._Language, value);
      }
    }

    public virtual bool IsOutOfDate
    {
      get
      {
        return this._IsOutOfDate;
      }
      set
      {
        this.SetField<bool>("IsOutOfDate", ref this._IsOutOfDate, value);
      }
    }

    public virtual string ControllerType
    {
      get
      {
        return this._ControllerType;
      }
      set
      {
        this.SetField<string>("ControllerType", ref this._ControllerType, value);
      }
    }

    public string ControllerGeneration
    {
      get
      {
        return this._ControllerGeneration;
      }
      set
      {
        this.SetField<string>("ControllerGeneration", ref this._ControllerGeneration, value);
      }
    }

    [Editor(typeof (AssociationEditor), typeof (UITypeEditor))]
    public virtual IDomainObjectList<IActiveDevice> ActiveDevices
    {
      get
      {
        // The backing list is created on first read, so merely reading ActiveDevices on a new
        // object allocates a list bound to this controller, without going through SetField or
        // raising a notification.
        if (this._ActiveDevices == null)
          this._ActiveDevices = new ObjectReferenceList(this);
        return new AssociationList<IActiveDevice>(this._ActiveDevices, "ActiveDevices");
      }
    }

    [Editor(typeof (CompositionEditor), typeof (UITypeEditor))]
    public virtual IDomainObjectList<IControllerComponent> ControllerComponents
    {
      get
      {
        return new CompositionList<IControllerComponent>(this, "ControllerComponents");
      }
    }

    public virtual IDomainObjectList<IExternalFile> ExternalFiles
    {
      get
      {
        return new CompositionList<IExternalFile>(this, "ExternalFiles");
      }
    }

    [Editor(typeof (CompositionEditor), typeof (UITypeEditor))]
    [Obsolete("Use the new, more generic IResourceListDescription & IResourceListElement interfaces to access the signals of a controller.")]
    public virtual IDomainObjectList<IIOSignal> Signals
    {
      get
      {
        return new CompositionList<IIOSignal>(this, "Signals");
      }
    }

    [Editor(typeof (CompositionEditor), typeof (UITypeEditor))]
    public virtual IDomainObjectList<IResourceListDescription> Resources
    {
      get
      {
        return new CompositionList<IResourceListDescription>(this, "Resources");
      }
    }

    [Editor(typeof (CompositionEditor), typeof (UITypeEditor))]
    public virtual IDomainObjectList<ISignalsGroup> SignalGroups
    {
      get
      {
        return new CompositionList<ISignalsGroup>(this, "SignalGroups");
      }
    }

    public virtual IRoboTeam Team
    {
      get
      {
        // Team, Network and SafetyMaster are looked up by role name through GetConsumer on each
        // read. No field here stores them, so none of the storage or copy paths below touches
        // them.
        return this.GetConsumer<IRoboTeam>("Team");
      }
    }

    public virtual IRobotsNetwork Network
    {
      get
      {
        return this.GetConsumer<IRobotsNetwork>("Network");
      }
    }

    public virtual IDeviceController SafetyMaster
    {
      get
      {
        return this.GetConsumer<IDeviceController>("SafetyMaster");
      }
    }

    [Editor(typeof (AssociationEditor), typeof (UITypeEditor))]
    public virtual IDomainObjectList<IDeviceController> SafetySlaves
    {
      get
      {
        // Lazily created in the same way as ActiveDevices, bound to this controller.
        if (this._SafetySlaves == null)
          this._SafetySlaves = new ObjectReferenceList(this);
        return new AssociationList<IDeviceController>(this._SafetySlaves, "SafetySlaves");
      }
      // The setter discards the assigned value. Slaves are added and removed through the list the
      // getter returns.
      set
      {
      }
    }

    [Editor(typeof (CompositionEditor), typeof (UITypeEditor))]
    public virtual IDomainObjectList<IOptionDescription> Options
    {
      get
      {
        return new CompositionList<IOptionDescription>(this, "Options");
      }
    }

    [Editor(typeof (CompositionEditor), typeof (UITypeEditor))]
    public virtual IDomainObjectList<IOptionDescription> SupportedFeatures
    {
      get
      {
        return new CompositionList<IOptionDescription>(this, "SupportedFeatures");
      }
    }

    public virtual IControllerSafetyDescription SafetyDescription
    {
      get
      {
        IControllerSafetyDescription c = this.GetComposition<IControllerSafetyDescription>("SafetyDescription");
        // A missing SafetyDescription is created here only when three conditions hold: this is not
        // a catalog object, a working project is open, and a transaction is active. Because &&
        // short-circuits, ObjectStore is reached only for non-catalog objects. When any condition
        // fails, the getter can return null, for example for a catalog object built by a
        // constructor other than the InitializeArgs one.
        if (c == null && !this.IsCatalogObject && this.ObjectStore.Solution.WorkingProject != null && this.ObjectStore.CurrentTransactionDomain.IsTransactionActive)
        {
          this.InitializeComposition("SafetyDescription", typeof (IControllerSafetyDescription), 1);
          // Read again after initialization, so the value returned is the child now stored under
          // the role.
          c = this.GetComposition<IControllerSafetyDescription>("SafetyDescription");
        }
        return c;
      }
    }

    public virtual IDomainObjectList<IDomainObjectConnection> Connections
    {
      get
      {
        return new CompositionList<IDomainObjectConnection>(this, "Connections");
      }
    }

    /// <summary>The controller holds its own product data.</summary>
    public virtual IProductData ProductData => this;

    public virtual string SerialNumber
    {
      get
      {
        return this._SerialNumber;
      }
      set
      {
        this.SetField<string>("SerialNumber", ref this._SerialNumber, value);
      }
    }

    public virtual string ProductName
    {
      get
      {
        return this._ProductName;
      }
      set
      {
        this.SetField<string>("ProductName", ref this._ProductName, value);
      }
    }

    public virtual string ProductRevision
    {
      get
      {
        return this._ProductRevision;
      }
      set
      {
        this.SetField<string>("ProductRevision", ref this._ProductRevision, value);
      }
    }

    public virtual string MaterialNumber
    {
      get
      {
        return this._MaterialNumber;
      }
      set
      {
        this.SetField<string>("MaterialNumber", ref this._MaterialNumber, value);
      }
    }

    public virtual string Vendor
    {
      get
      {
        return this._Vendor;
      }
      set
      {
        this.SetField<string>("Vendor", ref this._Vendor, value);
      }
    }

    /// <summary>
    /// The reported interface is IDeviceController, the model interface this class implements.
    /// </summary>
    public override Type InterfaceType
    {
      get
      {
        return typeof (IDeviceController);
      }
    }

    public override AutomationObject Clone()
    {
      return new DeviceController(this);
    }

    /// <summary>
    /// Base state is copied before this class's fields. The as-cast yields null for any original
    /// that is not a DeviceController, so callers must pass this type.
    /// </summary>
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      this.SetState(original as DeviceController);
    }

    /// <summary>
    /// For every field, assign and announce only on a difference. Copying an identical controller
    /// therefore raises no notifications.
    /// </summary>
    private void SetState(DeviceController original)
    {
      if (this._Identifier != original._Identifier)
      {
        this._Identifier = original._Identifier;
        this.OnPropertyChanged("Identifier");
      }
      if (this._BaseAddress != original._BaseAddress)
      {
        this._BaseAddress = original._BaseAddress;
        this.OnPropertyChanged("BaseAddress");
      }
      if (this._FirmwareVersion != original._FirmwareVersion)
      {
        this._FirmwareVersion = original._FirmwareVersion;
        this.OnPropertyChanged("FirmwareVersion");
      }
      if (this._FirmwareType != original._FirmwareType)
      {
        this._FirmwareType = original._FirmwareType;
        this.OnPropertyChanged("FirmwareType");
      }
      if (this._Language != original._Language)
      {
        this._Language = original._Language;
        this.OnPropertyChanged("Language");
      }
      if (this._IsOutOfDate != original._IsOutOfDate)
      {
        this._IsOutOfDate = original._IsOutOfDate;
        this.OnPropertyChanged("IsOutOfDate");
      }
      if (this._ControllerType != original._ControllerType)
      {
        this._ControllerType = original._ControllerType;
        this.OnPropertyChanged("ControllerType");
      }
      if (this._ControllerGeneration != original._ControllerGeneration)
      {
        this._ControllerGeneration = original._ControllerGeneration;
        this.OnPropertyChanged("ControllerGeneration");
      }
      // The reference lists are compared with != and, when different, replaced by
      // ObjectReferenceList.Clone. Clone gets the original's list, this controller as owner and
      // the current list.
      if (this._ActiveDevices != original._ActiveDevices)
      {
        this._ActiveDevices = ObjectReferenceList.Clone(original._ActiveDevices, this, this._ActiveDevices);
        this.OnPropertyChanged("ActiveDevices");
      }
      if (this._SafetySlaves != original._SafetySlaves)
      {
        this._SafetySlaves = ObjectReferenceList.Clone(original._SafetySlaves, this, this._SafetySlaves);
        this.OnPropertyChanged("SafetySlaves");
      }
      if (this._SerialNumber != original._SerialNumber)
      {
        this._SerialNumber = original._SerialNumber;
        this.OnPropertyChanged("SerialNumber");
      }
      if (this._ProductName != original._ProductName)
      {
        this._ProductName = original._ProductName;
        this.OnPropertyChanged("ProductName");
      }
      if (this._ProductRevision != original._ProductRevision)
      {
        this._ProductRevision = original._ProductRevision;
        this.OnPropertyChanged("ProductRevision");
      }
      if (this._MaterialNumber != original._MaterialNumber)
      {
        this._MaterialNumber = original._MaterialNumber;
        this.OnPropertyChanged("MaterialNumber");
      }
      // Vendor is the last field, so equality simply ends the method.
      if (!(this._Vendor != original._Vendor))
        return;
      this._Vendor = original._Vendor;
      this.OnPropertyChanged("Vendor");
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
      return new DeviceController(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      // Hard cast: an original of any other type throws InvalidCastException before the
      // constructor runs.
      return new DeviceController((DeviceController) original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new DeviceController(root, name, args);
    }

    /// <summary>
    /// _FirmwareType sits right after _FirmwareVersion here and in the other three paths. The
    /// reference lists are stored with their declared type ObjectReferenceList, which is the same
    /// type the deserialization constructor asks GetValue for.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_Identifier", this._Identifier);
      info.AddValue("_BaseAddress", this._BaseAddress);
      info.AddValue("_FirmwareVersion", this._FirmwareVersion);
      info.AddValue("_FirmwareType", this._FirmwareType);
      info.AddValue("_Language", this._Language);
      info.AddValue("_IsOutOfDate", this._IsOutOfDate);
      info.AddValue("_ControllerType", this._ControllerType);
      info.AddValue("_ControllerGeneration", this._ControllerGeneration);
      info.AddValue("_ActiveDevices", this._ActiveDevices, typeof (ObjectReferenceList));
      info.AddValue("_SafetySlaves", this._SafetySlaves, typeof (ObjectReferenceList));
      info.AddValue("_SerialNumber", this._SerialNumber);
      info.AddValue("_ProductName", this._ProductName);
      info.AddValue("_ProductRevision", this._ProductRevision);
      info.AddValue("_MaterialNumber", this._MaterialNumber);
      info.AddValue("_Vendor", this._Vendor);
    }

    /// <summary>
    /// The base fields come first. The reference lists go through ObjectReferenceList.Read with
    /// this controller as owner, under the same keys ObjectReferenceList.Write uses in OnWriting.
    /// </summary>
    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      this._Identifier = reader.ReadValue<string>("_Identifier");
      this._BaseAddress = reader.ReadValue<string>("_BaseAddress");
      this._FirmwareVersion = reader.ReadValue<string>("_FirmwareVersion");
      this._FirmwareType = reader.ReadValue<string>("_FirmwareType");
      this._Language = reader.ReadValue<string>("_Language");
      this._IsOutOfDate = reader.ReadValue<bool>("_IsOutOfDate");
      this._ControllerType = reader.ReadValue<string>("_ControllerType");
      this._ControllerGeneration = reader.ReadValue<string>("_ControllerGeneration");
      this._ActiveDevices = ObjectReferenceList.Read(this, reader, "_ActiveDevices");
      this._SafetySlaves = ObjectReferenceList.Read(this, reader, "_SafetySlaves");
      this._SerialNumber = reader.ReadValue<string>("_SerialNumber");
      this._ProductName = reader.ReadValue<string>("_ProductName");
      this._ProductRevision = reader.ReadValue<string>("_ProductRevision");
      this._MaterialNumber = reader.ReadValue<string>("_MaterialNumber");
      this._Vendor = reader.ReadValue<string>("_Vendor");
    }

    /// <summary>
    /// Writes the keys in the same order OnReading reads them, after the base fields. A new stored
    /// field needs a matching line in all four storage methods and in SetState.
    /// </summary>
    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      writer.Write("_Identifier", this._Identifier);
      writer.Write("_BaseAddress", this._BaseAddress);
      writer.Write("_FirmwareVersion", this._FirmwareVersion);
      writer.Write("_FirmwareType", this._FirmwareType);
      writer.Write("_Language", this._Language);
      writer.Write("_IsOutOfDate", this._IsOutOfDate);
      writer.Write("_ControllerType", this._ControllerType);
      writer.Write("_ControllerGeneration", this._ControllerGeneration);
      ObjectReferenceList.Write(writer, "_ActiveDevices", this._ActiveDevices);
      ObjectReferenceList.Write(writer, "_SafetySlaves", this._SafetySlaves);
      writer.Write("_SerialNumber", this._SerialNumber);
      writer.Write("_ProductName", this._ProductName);
      writer.Write("_ProductRevision", this._ProductRevision);
      writer.Write("_MaterialNumber", this._MaterialNumber);
      writer.Write("_Vendor", this._Vendor);
    }

    protected override void OnRemoved(AutomationComposite obj)
    {
      // Both reference lists handle obj before the base reacts to the removal. Either list may
      // still be null here if it was never read, loaded or copied.
      ObjectReferenceList.OnSourceRemoved(this._SafetySlaves, obj);
      ObjectReferenceList.OnSourceRemoved(this._ActiveDevices, obj);
      base.OnRemoved(obj);
    }

    protected override void OnSupplierRemoved(AutomationObject obj)
    {
      base.OnSupplierRemoved(obj);
      // After the base reacts, obj is dropped from each non-null list that holds it. CreateMemento
      // runs before each Remove, so an object in both lists causes two calls. A list that lacks
      // obj is left alone, with no memento.
      if (this._ActiveDevices != null && this._ActiveDevices.Contains(obj))
      {
        this.CreateMemento();
        this._ActiveDevices.Remove(obj);
      }
      if (!(this._SafetySlaves != null) || !this._SafetySlaves.Contains(obj))
        return;
      this.CreateMemento();
      this._SafetySlaves.Remove(obj);
    }

    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original)
    {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      // original must be a DeviceController, because the as-cast would give null and the following
      // field reads would then throw a NullReferenceException.
      DeviceController deviceController = original as DeviceController;
      // After the base resolves its own references, both lists are replaced by lists resolved
      // against copyRoot and originalRoot, with this controller as owner.
      this._ActiveDevices = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, deviceController._ActiveDevices);
      this._SafetySlaves = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, deviceController._SafetySlaves);
    }
  }
}
