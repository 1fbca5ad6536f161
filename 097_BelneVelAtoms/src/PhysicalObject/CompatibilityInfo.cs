/*
 * Stores an identifier string and a connect-automatically flag as a persistent domain object, and
 * carries both fields through the object model's creation, copy, serialization and store paths.
 * The Create overloads mirror the constructors so that instances can be built from an existing
 * object of this type. Both copy paths call SetState, which copies each field and raises a
 * property-changed notification only when the value actually differs. GetObjectData and the
 * SerializationInfo constructor must use the same key names, and so must OnWriting and OnReading;
 * each handles its own fields after the base call.
 */
using System;
using System.Reflection;
using System.Text;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using Syritia;
using Syritia.Internal;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.Product;

namespace BelneVel.Atoms.PhysicalObject
{
  [Serializable]
  public class CompatibilityInfo : DomainObject, IPersistentObject, ICompatibilityInfo, IDomainObject
  {
    
    #region Persistent Properties

    [Persistent]
    private string _Identifier;

    
    #endregion Persistent Properties

    #region Public Methods

    [KeepImplementation]
    public virtual bool ConnectAutomatically
    {
      get
      {
        return _ConnectAutomatically;
      }
      set
      {
        // The setter goes through SetField rather than assigning the field directly. It passes the
        // property name, which is the same name that SetState gives to OnPropertyChanged.
        SetField<bool>("ConnectAutomatically", ref _ConnectAutomatically, value);
      }
    }
    
    [Persistent]
    private bool _ConnectAutomatically = true;

    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
      get
      {
        // Returns the precomputed static string, so the value does not depend on the runtime type
        // of the instance.
        return TypeInfoString;
      }
    }

  
    #endregion Public Methods
    
  
    #region Constructors

    public CompatibilityInfo()
    {
    }

    public CompatibilityInfo(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    public CompatibilityInfo(AutomationRoot root, string name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    public CompatibilityInfo(CompatibilityInfo original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      // The base constructor copies the inherited state first, and then SetState copies this
      // class's two fields. The original must not be null, because SetState reads its fields.
      SetState(original);
    }

    public CompatibilityInfo(CompatibilityInfo original)
      : base(original)
    {
      SetState(original);
    }
    
    public CompatibilityInfo(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // These keys must match the ones written in GetObjectData exactly. SerializationInfo throws
      // if a key is absent.
      _Identifier = info.GetString("_Identifier");
      _ConnectAutomatically = info.GetBoolean("_ConnectAutomatically");
    }
    
    #endregion Constructors

    #region Properties

    /// <summary>
    /// The type name returned to the store names the BelneVel.AtomsImpl assembly; renaming or moving
    /// the class changes the stored string.
    /// </summary>
    static readonly string TypeInfoString = typeof(CompatibilityInfo).FullName + ", BelneVel.AtomsImpl";

    public virtual string Identifier
    {
      get
      {
        return _Identifier;
      }
      set
      {
        SetField<string>("Identifier", ref _Identifier, value);
      }
    }

    public override Type InterfaceType
    {
      get
      {
        return typeof(ICompatibilityInfo);
      }
    }
 
    #endregion Properties

    #region Methods

    public override AutomationObject Clone()
    {
      return new CompatibilityInfo(this);
    }
    
    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      // The cast gives null when the original is not a CompatibilityInfo, and the private overload
      // then dereferences it. This path therefore expects originals of this type.
      SetState(original as CompatibilityInfo);
    }

    void SetState(CompatibilityInfo original)
    {
      // Strings compare by value here. For example, copying an original with the flag set to false
      // onto a fresh instance (true) raises ConnectAutomatically once, while an equal Identifier
      // raises nothing.
      if(_Identifier != original._Identifier)
      {
        _Identifier = original._Identifier;
        OnPropertyChanged("Identifier");
      }
      if(_ConnectAutomatically != original._ConnectAutomatically)
      {
        _ConnectAutomatically = original._ConnectAutomatically;
        OnPropertyChanged("ConnectAutomatically");
      }
    }
    
    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
      return new CompatibilityInfo(root, container, id, name, index, switches, parent);
    }
    
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      // A non-CompatibilityInfo original becomes null through the as-cast, and the copy
      // constructor's SetState would then fail on it.
      return new CompatibilityInfo(original as CompatibilityInfo, parent, args);
    }
    
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
      return new CompatibilityInfo(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The base data is written first, then the two fields under the keys that the deserializing
      // constructor reads back.
      base.GetObjectData(info, context);
      info.AddValue("_Identifier", _Identifier);
      info.AddValue("_ConnectAutomatically", _ConnectAutomatically);
    }

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      // Uses the same names that OnWriting writes, after the base class has read its own fields.
      _Identifier = reader.ReadValue<string>("_Identifier");
      _ConnectAutomatically = reader.ReadValue<bool>("_ConnectAutomatically");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      writer.Write("_Identifier", _Identifier);
      writer.Write("_ConnectAutomatically", _ConnectAutomatically);
    }
    
    #endregion Methods
      
  }
}
