/*
 * Presents a device found online, described by a FullDeviceInfo, as a read-only device controller
 * domain object. Name, display name, version, serial number, vendor, id, address and firmware data
 * are read from that info object on each access. ControllerType and ControllerGeneration derive
 * normalised values from its type text. Apart from Image, every setter throws
 * NotSupportedException; the list and related-object members return null; and the connection,
 * customer, description and identifier methods throw. Equality and hashing rely on the device id
 * when one is present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Syritia.Atom;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.Atoms;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
namespace BelneVel.AtomsServices.CellServices
{
  public class OnlineDeviceController : IOnlineDeviceController, IEquatable<OnlineDeviceController>
  {
    /// <summary>
    /// The only state. The constructor rejects null, so it is never null, and each data-backed
    /// member reads from it on every call.
    /// </summary>
    private readonly FullDeviceInfo fullDeviceInfo;
    #region Constructors
    /// <exception cref="ArgumentNullException">
    ///   if <paramref name="fullDeviceInfo" /> is <see langword="null" />.
    /// </exception>
    public OnlineDeviceController([NotNull] FullDeviceInfo fullDeviceInfo)
    {
      if (fullDeviceInfo == null)
      {
        throw new ArgumentNullException("fullDeviceInfo");
      }
      this.fullDeviceInfo = fullDeviceInfo;
    }
    #endregion
    #region Implementation of IDeviceController
    public BelneVel.Contracts.DeviceInfoService.DeviceInfo DeviceInfo
    {
      get
      {
        // The FullDeviceInfo is handed out as its base DeviceInfo type, so callers receive this
        // same info object.
        return this.fullDeviceInfo;
      }
    }
    #endregion
    #region Implementation of IDomainModule
    public IDomainObject Parent
    {
      get
      {
        return null;
      }
    }
    public string Name
    {
      get
      {
        return this.fullDeviceInfo.Name;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string DisplayName
    {
      get
      {
        // The display name is computed by an extension method on the info object, not stored here.
        return this.fullDeviceInfo.GetDisplayName();
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public bool IsOutOfDate
    {
      get
      {
        // Reported as out of date on every read and cannot be changed.
        return true;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string Description
    {
      get
      {
        // Description repeats the device name rather than holding separate text.
        return this.fullDeviceInfo.Name;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    #region Implementation of IDomainObject
    public Type InterfaceType
    {
      get
      {
        // Reported as IDeviceController whatever the concrete class is.
        return typeof(IDeviceController);
      }
    }
    public bool IsModuleHead
    {
      get
      {
        return false;
      }
    }
    public bool IsExemplarHead
    {
      get
      {
        return false;
      }
    }
    public IDomainModuleType ModuleType
    {
      get
      {
        return null;
      }
    }
    public ImageItem Image { get; set; }
    /// <seealso cref="IDomainObject.Remove"/>
    public void Remove()
    {
    }
    #region Implementation of INamedDomainObject
    public string ToString(CultureInfo culture)
    {
      // All ToString overloads ignore the culture and full-name arguments and return the default
      // object ToString, which this class does not override.
      return ToString();
    }
    public string ToString(bool fullName)
    {
      return ToString();
    }
    public string ToString(bool fullName, CultureInfo culture)
    {
      return ToString();
    }

    public IEnumerable<T> GetConnections<T>(string id = null) where T : IDomainObjectConnection
    {
      // All four connection queries throw on any call, whatever id is passed.
      throw new NotSupportedException();
    }

    public IEnumerable<TO> GetConnectionSources<TO, TC>(string id = null)
      where TO : INamedDomainObject
      where TC : IDomainObjectConnection
    {
      throw new NotSupportedException();
    }

    public IEnumerable<TO> GetConnectionSinks<TO, TC>(string id = null)
      where TO : INamedDomainObject
      where TC : IDomainObjectConnection
    {
      throw new NotSupportedException();
    }

    public IEnumerable<TO> GetConnectionOpposites<TO, TC>(string id = null)
      where TO : INamedDomainObject
      where TC : IDomainObjectConnection
    {
      throw new NotSupportedException();
    }
    #endregion
    #endregion
    #endregion
    #region Overrides of Object
    #region Implementation of IEquatable<OnlineDeviceController>
    public bool Equals(OnlineDeviceController other)
    {
      if (other == null)
      {
        return false;
      }
      if (ReferenceEquals(this, other))
      {
        return true;
      }
      // Equality compares the values GetHashCode returns. Two controllers with the same non-empty
      // device id are equal; without an id, the hash codes of the two info objects decide.
      return Equals(GetHashCode(), other.GetHashCode());
    }
    #endregion
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }
      if (ReferenceEquals(this, obj))
      {
        return true;
      }
      // Requires the exact runtime type, so an instance of a derived class never equals a plain
      // OnlineDeviceController.
      if (obj.GetType() != GetType())
      {
        return false;
      }
      return Equals((OnlineDeviceController)obj);
    }
    public override int GetHashCode()
    {
      // A null or empty id falls back to the info object's own hash code.
      if (string.IsNullOrEmpty(fullDeviceInfo.Id))
      {
        return fullDeviceInfo.GetHashCode();
      }
      return fullDeviceInfo.Id.GetHashCode();
    }
    #endregion
    public string GetObjectIdentifer()
    {
      // Throws on every call; the device id is available through Identifier.
      throw new NotSupportedException();
    }
    #region Implementation of IDomainModule
    public Version Version
    {
      get
      {
        // The same GetVersion value that FirmwareVersion shortens to three parts.
        return this.fullDeviceInfo.GetVersion();
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    /// <summary>The online controller holds its own product data.</summary>
    public IProductData ProductData => this;

    public string SerialNumber
    {
      get
      {
        return this.fullDeviceInfo.Serialnumber;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    #endregion
    #region Implementation of IProductData
    public string ProductName
    {
      get
      {
        // ProductName, ProductRevision, MaterialNumber and Language return empty strings, not
        // null.
        return string.Empty;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string ProductRevision
    {
      get
      {
        return string.Empty;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string MaterialNumber
    {
      get
      {
        return string.Empty;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string Vendor
    {
      get
      {
        // Vendor is the manufacturer reported in the device info.
        return this.fullDeviceInfo.Manufacturer;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    #endregion
    #region Implementation of IDeviceController
    public string Identifier
    {
      get
      {
        // The same id that GetHashCode and Equals use when it is non-empty.
        return fullDeviceInfo.Id;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string BaseAddress
    {
      get
      {
        return fullDeviceInfo.BaseAddress;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string FirmwareType
    {
      get
      {
        return this.fullDeviceInfo.FirmwareType;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string FirmwareVersion
    {
      get
      {
        var firmwareVersion = this.fullDeviceInfo.GetVersion();
        return new Version(firmwareVersion.Major, firmwareVersion.Minor, firmwareVersion.Build).ToString();
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string Language
    {
      get
      {
        return string.Empty;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string ControllerType
    {
      get
      {
        // Removes the space after a known prefix: "KR C4 compact" becomes "KRC4 compact" and "VKR
        // C5" becomes "VKRC5". The V-prefixed forms need their own tests because "VKR C4" does not
        // start with "KR C4". Other types are returned unchanged.
        string type = this.fullDeviceInfo.Type;
        if (type.StartsWith("VKR C4", StringComparison.OrdinalIgnoreCase))
        {
          return type.Replace("VKR C4", "VKRC4");
        }
        else if (type.StartsWith("KR C4", StringComparison.OrdinalIgnoreCase))
        {
          return type.Replace("KR C4", "KRC4");
        }
        else if (type.StartsWith("VKR C5", StringComparison.OrdinalIgnoreCase))
        {
          return type.Replace("VKR C5", "VKRC5");
        }
        else if (type.StartsWith("KR C5", StringComparison.OrdinalIgnoreCase))
        {
          return type.Replace("KR C5", "KRC5");
        }
        return type;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public string ControllerGeneration
    {
      get
      {
        string type = this.fullDeviceInfo.Type;
        // Uses the same four prefixes as ControllerType, returning "C4" or "C5" for a match and
        // null for any other type.
        if (type.StartsWith("VKR C4", StringComparison.OrdinalIgnoreCase)
         || type.StartsWith("KR C4", StringComparison.OrdinalIgnoreCase))
        {
          return "C4";
        }
        else if (type.StartsWith("VKR C5", StringComparison.OrdinalIgnoreCase)
              || type.StartsWith("KR C5", StringComparison.OrdinalIgnoreCase))
        {
          return "C5";
        }
        return null;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    #endregion
    #region Implementation of IDomainModuleHead
    public IDomainObjectList<IFieldBusNode> FieldBusNodes
    {
      get
      {
        // This and the other list members return null, not empty lists, so callers must check for
        // null before enumerating.
        return null;
      }
    }
    public IDomainObjectList<IActiveDevice> ActiveDevices
    {
      get
      {
        return null;
      }
    }
    public IDomainObjectList<IControllerComponent> ControllerComponents
    {
      get
      {
        return null;
      }
    }
    public IDomainObjectList<IExternalFile> ExternalFiles
    {
      get
      {
        return null;
      }
    }
    public IDomainObjectList<IIOSignal> Signals
    {
      get
      {
        return null;
      }
    }
    public IDomainObjectList<IResourceListDescription> Resources
    {
      get
      {
        return null;
      }
    }
    public IDomainObjectList<ISignalsGroup> SignalGroups
    {
      get
      {
        return null;
      }
    }
    #endregion
    #region Implementation of IDeviceController
    public IRoboTeam Team
    {
      get
      {
        // There is no team, network or safety master, and SafetySlaves also rejects assignment.
        return null;
      }
    }
    public IRobotsNetwork Network
    {
      get
      {
        return null;
      }
    }
    public IDeviceController SafetyMaster
    {
      get
      {
        return null;
      }
    }
    public IDomainObjectList<IDeviceController> SafetySlaves
    {
      get
      {
        return null;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    public IDomainObjectList<IOptionDescription> Options
    {
      get
      {
        return null;
      }
    }
    public IDomainObjectList<IOptionDescription> SupportedFeatures
    {
      get
      {
        return null;
      }
    }
    public IControllerSafetyDescription SafetyDescription
    {
      get
      {
        return null;
      }
    }
    #endregion
    #region Implementation of IDomainModuleHead
    public IDomainObjectList<IDomainObjectConnection> Connections
    {
      get
      {
        return null;
      }
    }
    public IDomainObjectList<IAccessRight> AccessRights
    {
      get
      {
        return null;
      }
    }
    public IDomainObjectList<ILanguageText> Descriptions
    {
      get
      {
        return null;
      }
      set
      {
        throw new NotSupportedException();
      }
    }
    #endregion
    #region Events
    public event EventHandler<ObjectChangedEventArgs> ObjectChanging;
    public event EventHandler<ObjectChangedEventArgs> ObjectChanged;
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
    #region Implementation of IPropertiesRootContainer
    public IPropertiesNode PropertiesRoot
    {
      get
      {
        // There is no property tree, so code reading properties from this object must handle null.
        return null;
      }
    }
    #endregion
    #region Explicitly implemented members

    /// <summary>
    /// These explicit members forward to the public ones, so their setters throw
    /// NotSupportedException through the interfaces too.
    /// </summary>
    IDomainObjectList<IAccessRight> INamedDomainObject.AccessRights { get { return this.AccessRights; } }

    string INamedDomainObject.Description { get { return this.Description; } set { this.Description = value; } }

    string INamedDomainModule.DisplayName { get { return this.DisplayName; } set { this.DisplayName = value; } }

    IPropertiesNode INamedDomainObject.PropertiesRoot { get { return this.PropertiesRoot; } }

    IDomainObjectList<ILanguageText> INamedDomainModule.Descriptions { get { return this.Descriptions; } }

    IList<IDomainObject> INamedDomainObject.GetCustomers()
    {
      // The customer and description methods of both interfaces throw on any call.
      throw new NotSupportedException();
    }

    IList<IDomainObject> INamedDomainObject.GetCustomers(Type type)
    {
      throw new NotSupportedException();
    }

    string INamedDomainObject.GetDescription(CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    string INamedDomainObject.GetDescription(CultureInfo culture, bool fallBackToDefaultCulture)
    {
      throw new NotSupportedException();
    }

    void INamedDomainObject.SetDescription(CultureInfo culture, string localizedVal)
    {
      throw new NotSupportedException();
    }

    string INamedDomainModule.GetDescription(CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    string INamedDomainModule.GetDescription(CultureInfo culture, bool fallBackToDefaultCulture)
    {
      throw new NotSupportedException();
    }

    void INamedDomainModule.SetDescription(CultureInfo culture, string localizedVal)
    {
      throw new NotSupportedException();
    }

    IList<IDomainObject> INamedDomainModule.GetCustomers()
    {
      throw new NotSupportedException();
    }

    IList<IDomainObject> INamedDomainModule.GetCustomers(Type type)
    {
      throw new NotSupportedException();
    }
    #endregion
  }
}
