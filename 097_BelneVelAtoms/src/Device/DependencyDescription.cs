/*
 * Models a dependency description in the object store as a named object holding an identifier, a
 * dependency type string and a flag marking whether the dependency is skipped during option
 * configuration. The three values are [Persistent] fields. Each is written and read under the same
 * key in GetObjectData and the serialization constructor, and in OnWriting and OnReading. SetState
 * copies them for clones and copies. The versions form a composition list that is rebuilt on every
 * read and not held in a field.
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
  /// Class <c>DependencyDescription</c> represents the description of a hardware dependency.
  /// </summary>
  [Serializable]
  public class DependencyDescription : NamedDomainObject, IPersistentObject, IDependencyDescription
  { 
    /// <summary>
    /// The string passed to SetField is the property's name, and SetState raises the same name.
    /// </summary>
    [Persistent]
    private string _Identifier;
    /// <summary>
    /// Returns the component identifier
    /// </summary>
    public virtual string Identifier
    {
      get { return _Identifier; }
      set { SetField<string>( "Identifier",  ref _Identifier, value); }
    }

    [Persistent]
    private string _DependencyType;
    /// <summary>
    /// Returns the dependency type
    /// </summary>
    public virtual string DependencyType
    {
      get { return _DependencyType; }
      set { SetField<string>( "DependencyType",  ref _DependencyType, value); }
    }

    /// <summary>
    /// The flag defaults to false, so a fresh or unset description takes part in option
    /// configuration unless it is set to true.
    /// </summary>
    [Persistent]
    private bool _IgnoreDependencyInWoVOptionManagement;
    /// <summary>
    /// Returns true if dependency should be ignored during option configuration (WoV)
    /// </summary>
    public virtual bool IgnoreDependencyInWoVOptionManagement
    {
      get { return _IgnoreDependencyInWoVOptionManagement; }
      // Uses SetField<bool>, unlike the string properties, matching the field's type.
      set { SetField<bool>( "IgnoreDependencyInWoVOptionManagement",  ref _IgnoreDependencyInWoVOptionManagement, value); }
    }

    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    /// <summary>
    /// Returns the array of all given DependencyVersions
    /// </summary>
    public virtual IDomainObjectList<IDependencyVersion> Versions
    {
      get
      {
        // Each read wraps this object and the relation name "Versions" in a new CompositionList.
        // The setter ignores any value.
        return new CompositionList<IDependencyVersion>(this, "Versions");
      }
      set { }
    }

    #region IPersistentObject Member

    /// <summary>
    /// Persisted type info naming the "BelneVel.AtomsImpl" assembly.
    /// </summary>
    private static readonly String TypeInfoString = typeof(DependencyDescription).FullName + ", BelneVel.AtomsImpl";

    [KeepImplementation]
    String IPersistentObject.TypeInfo => DependencyDescription.TypeInfoString;

    #endregion

    #region AutomationObject Member

    public override Type InterfaceType
    {
      get
      {
        // Reports the interface IDependencyDescription rather than the concrete class type.
        return typeof(IDependencyDescription);
      }
    }

    public override AutomationObject Clone()
    {
      // Uses the one-argument copy constructor, which copies inherited state and then the three
      // fields.
      return new DependencyDescription(this);
    }

    protected override void SetState(AutomationObject original)
    {
      // Inherited state is copied before the private overload copies this class's fields.
      base.SetState(original);
      SetState(original as DependencyDescription);
    }

    private void SetState(DependencyDescription original)
    {
      // Each value is assigned and announced only when it differs. For example, copying onto a
      // fresh instance whose flag is false raises "IgnoreDependencyInWoVOptionManagement" only if
      // the original's flag is true.
      if (_Identifier != original._Identifier)
      {
        _Identifier = original._Identifier;
        OnPropertyChanged("Identifier");
      }
      if (_DependencyType != original._DependencyType)
      {
        _DependencyType = original._DependencyType;
        OnPropertyChanged("DependencyType");
      }
      if (_IgnoreDependencyInWoVOptionManagement != original._IgnoreDependencyInWoVOptionManagement)
      {
        _IgnoreDependencyInWoVOptionManagement = original._IgnoreDependencyInWoVOptionManagement;
        OnPropertyChanged("IgnoreDependencyInWoVOptionManagement");
      }
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent)
    {
      // No description field is set, so both strings start null and the flag starts false.
      return new DependencyDescription(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      // The cast throws InvalidCastException when original is another type.
      return new DependencyDescription((DependencyDescription)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, String name, InitializeArgs args)
    {
      return new DependencyDescription(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Base data first. The bool is stored under its key so the serialization constructor can
      // read it back with GetBoolean.
      base.GetObjectData(info, context);
      info.AddValue("_Identifier", _Identifier);
      info.AddValue("_DependencyType", _DependencyType);
      info.AddValue("_IgnoreDependencyInWoVOptionManagement", _IgnoreDependencyInWoVOptionManagement);
    }

    protected override void OnReading(IFieldReader reader)
    {
      // Mirrors OnWriting key for key. ReadValue is asked for a bool for the flag and a String for
      // the two text fields.
      base.OnReading(reader);
      this._Identifier = reader.ReadValue<String>("_Identifier");
      this._DependencyType = reader.ReadValue<String>("_DependencyType");
      this._IgnoreDependencyInWoVOptionManagement = reader.ReadValue<bool>("_IgnoreDependencyInWoVOptionManagement");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      // Key names equal the field names and must stay fixed once data is saved, because OnReading
      // looks them up by these strings.
      writer.Write("_Identifier", this._Identifier);
      writer.Write("_DependencyType", this._DependencyType);
      writer.Write("_IgnoreDependencyInWoVOptionManagement", this._IgnoreDependencyInWoVOptionManagement);
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Syritia.Internal.ObjectStore.Model.AutomationObject"/> class.
    /// </summary>
    public DependencyDescription()
      : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Syritia.Internal.ObjectStore.Model.AutomationObject"/> class.
    /// </summary>
    public DependencyDescription(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    /// <summary>
    /// anlegen
    /// </summary>
    /// <param name="root">root object.</param>
    /// <param name="name">Name of the new Module</param>
    /// <param name="args">Unused.</param>
    public DependencyDescription(AutomationRoot root, String name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// kopieren
    /// </summary>
    /// <param name="original">Object to copy State from.</param>
    /// <param name="parent">Parent of the cloned object</param>
    public DependencyDescription(DependencyDescription original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      // The call binds to the private SetState(DependencyDescription), so only the three fields
      // are copied here. The base constructor copies the rest.
      SetState(original);
    }

    /// <summary>
    /// klonen
    /// </summary>
    public DependencyDescription(DependencyDescription original)
      : base(original)
    {
      // base(original) copies inherited state, then SetState copies the three fields.
      SetState(original);
    }

    /// <summary>
    /// Serializationkonstruktor
    /// </summary>
    public DependencyDescription(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // GetString and GetBoolean throw SerializationException when their key is missing, so all
      // three keys must be present.
      _Identifier = info.GetString("_Identifier");
      _DependencyType = info.GetString("_DependencyType");
      _IgnoreDependencyInWoVOptionManagement = info.GetBoolean("_IgnoreDependencyInWoVOptionManagement");
    }

    #endregion
  }
}
