/*
 * Persistent domain object that holds two values: a support flag and a version string. It also
 * covers every way the object is created, copied and stored. Copies go through SetState, which
 * copies the base state first and then each field, raising a change notification only for values
 * that differ. Storage uses two paired paths: the SerializationInfo constructor with
 * GetObjectData, and OnReading with OnWriting. Both pairs use the keys "_IsSupported" and
 * "_Version", so a key must be renamed on both sides of a pair at once.
 */
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using System;
using System.Runtime.Serialization;

namespace BelneVel.Atoms.Device
{
  [Serializable]
  public class DependencyVersion : DomainObject, IPersistentObject, IDependencyVersion, IDomainObject
  {
    /// <summary>
    /// Built once per type from the full type name plus a fixed assembly part; TypeInfo returns
    /// this same string on every call.
    /// </summary>
    private static readonly string TypeInfoString = typeof (DependencyVersion).FullName + ", BelneVel.AtomsImpl";
    [Persistent]
    private bool _IsSupported;
    [Persistent]
    private string _Version;

    /// <summary>
    /// Explicit interface implementation, so TypeInfo is reachable only through an
    /// IPersistentObject reference, not through a DependencyVersion variable.
    /// </summary>
    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get
      {
        return DependencyVersion.TypeInfoString;
      }
    }

    public DependencyVersion()
    {
    }

    public DependencyVersion(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public DependencyVersion(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// Copy constructor used by Create(original, parent, args). After the base copy, SetState
    /// brings over both fields.
    /// </summary>
    public DependencyVersion(DependencyVersion original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      this.SetState((AutomationObject) original);
    }

    public DependencyVersion(DependencyVersion original)
      : base(original)
    {
      this.SetState((AutomationObject) original);
    }

    /// <summary>
    /// Deserialization constructor paired with GetObjectData. GetBoolean and GetString read the
    /// same keys that GetObjectData adds.
    /// </summary>
    public DependencyVersion(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this._IsSupported = info.GetBoolean("_IsSupported");
      this._Version = info.GetString("_Version");
    }

    public virtual bool IsSupported
    {
      get
      {
        return this._IsSupported;
      }
      set
      {
        // SetField receives the public property name, while both storage paths use the underscore
        // field names.
        this.SetField<bool>("IsSupported", ref this._IsSupported, value);
      }
    }

    public virtual string Version
    {
      get
      {
        return this._Version;
      }
      set
      {
        this.SetField<string>("Version", ref this._Version, value);
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof (IDependencyVersion);
      }
    }

    public override AutomationObject Clone()
    {
      return new DependencyVersion(this);
    }

    /// <summary>
    /// Runs the base copy first, then the typed overload. The as-cast gives null when original is
    /// not a DependencyVersion, so callers must pass this type.
    /// </summary>
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      this.SetState(original as DependencyVersion);
    }

    private void SetState(DependencyVersion original)
    {
      // A field is assigned and announced only when it differs, so copying an equal object raises
      // no notification at all.
      if (this._IsSupported != original._IsSupported)
      {
        this._IsSupported = original._IsSupported;
        this.OnPropertyChanged("IsSupported");
      }
      // String != compares contents, not references. Copying "1.0" over "1.0" returns early with
      // no notification, while copying "1.0" over null assigns and announces Version.
      if (!(this._Version != original._Version))
        return;
      this._Version = original._Version;
      this.OnPropertyChanged("Version");
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
      return new DependencyVersion(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      // Hard cast: an original of any other type throws InvalidCastException before the
      // constructor runs.
      return new DependencyVersion((DependencyVersion) original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new DependencyVersion(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_IsSupported", this._IsSupported);
      info.AddValue("_Version", this._Version);
    }

    /// <summary>
    /// Base fields are read first, then this class's two under the same keys OnWriting uses.
    /// </summary>
    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      this._IsSupported = reader.ReadValue<bool>("_IsSupported");
      this._Version = reader.ReadValue<string>("_Version");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      writer.Write("_IsSupported", this._IsSupported);
      writer.Write("_Version", this._Version);
    }
  }
}
