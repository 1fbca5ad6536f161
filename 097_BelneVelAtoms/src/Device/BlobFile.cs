using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace BelneVel.Atoms.Device
{
  /// <summary>
  /// Class <c>BlobFile</c> represents all the files that a ControllerComponent wants to send to the controller.
  /// This may include files that contain device descriptions or firmware.
  /// The path that is stored is the path where the Plugin expect the files.
  /// </summary>
  [Serializable]
  public class BlobFile : NamedDomainObject, IPersistentObject, IBlobFile
  {
    /// <summary>
    /// Saves the path as it is expected by the ControllerComponent.
    /// </summary>
    [Persistent]
    private string _TargetPath;
    public virtual string TargetPath
    {
      get { return _TargetPath; }
      set { SetField<string>("TargetPath",  ref _TargetPath, value); }
    }

    [Persistent]
    private string _Data;
    /// <summary>
    /// ReadOnly only affects property-grid editing, and code can still set the value.
    /// </summary>
    [ReadOnly(true)]
    /// <summary>
    /// Saves the file path and file name that is the file to be stored in this object.
    /// </summary>
    public virtual string Data
    {
      get { return _Data; }
      set { SetField<string>("Data",  ref _Data, value); }
    }

    #region IPersistentObject Member

    /// <summary>
    /// Persisted type info naming the "BelneVel.AtomsImpl" assembly.
    /// </summary>
    private static readonly String TypeInfoString = typeof(BlobFile).FullName + ", BelneVel.AtomsImpl";

    [KeepImplementation]
    String IPersistentObject.TypeInfo => BlobFile.TypeInfoString;

    #endregion

    #region AutomationObject Member

    public override Type InterfaceType
    {
      get
      {
        return typeof(IBlobFile);
      }
    }

    public override AutomationObject Clone()
    {
      return new BlobFile(this);
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent)
    {
      return new BlobFile(root, container, id, name, index, switches, parent);
    }

    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
      return new BlobFile((BlobFile)original, parent, args);
    }

    public override AutomationObject Create(AutomationRoot root, String name, InitializeArgs args)
    {
      return new BlobFile(root, name, args);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_TargetPath", _TargetPath);
      info.AddValue("_Data", _Data);
    }

    protected override void OnReading(IFieldReader reader)
    {
      base.OnReading(reader);
      this._TargetPath = reader.ReadValue<String>("_TargetPath");
      this._Data = reader.ReadValue<String>("_Data");
    }

    protected override void OnWriting(IFieldWriter writer)
    {
      base.OnWriting(writer);
      writer.Write("_TargetPath", this._TargetPath);
      writer.Write("_Data", this._Data);
    }

    protected override void SetState(AutomationObject original)
    {
      base.SetState(original);
      // The "as" cast gives null for any other type, and the typed overload then throws when it
      // reads the original's fields.
      SetState(original as BlobFile);
    }

    /// <summary>
    /// Raises PropertyChanged only for the fields whose value changes.
    /// </summary>
    private void SetState(BlobFile original)
    {
      if (_TargetPath != original._TargetPath)
      {
        _TargetPath = original._TargetPath;
        OnPropertyChanged("TargetPath");
      }
      if (_Data != original._Data)
      {
        _Data = original._Data;
        OnPropertyChanged("Data");
      }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Syritia.Internal.ObjectStore.Model.AutomationObject"/> class.
    /// </summary>
    public BlobFile()
      : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Syritia.Internal.ObjectStore.Model.AutomationObject"/> class.
    /// </summary>
    public BlobFile(AutomationRoot root, AutomationComposite container, Int32 id, String name, Int32 index, Int16 switches, AutomationComposite parent)
      : base(root, container, id, name, index, switches, parent)
    {
    }

    /// <summary>
    /// anlegen
    /// </summary>
    /// <param name="root">root object.</param>
    /// <param name="name">Name of the new Module</param>
    /// <param name="args">Unused.</param>
    public BlobFile(AutomationRoot root, String name, InitializeArgs args)
      : base(root, name, args)
    {
    }

    /// <summary>
    /// kopieren
    /// </summary>
    /// <param name="original">Object to copy State from.</param>
    /// <param name="parent">Parent of the cloned object</param>
    public BlobFile(BlobFile original, AutomationComposite parent, CopyArguments args)
      : base(original, parent, args)
    {
      SetState(original);
    }

    /// <summary>
    /// klonen
    /// </summary>
    public BlobFile(BlobFile original)
      : base(original)
    {
      SetState(original);
    }

    /// <summary>
    /// Serializationkonstruktor
    /// </summary>
    public BlobFile(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Keys must match GetObjectData.
      _TargetPath = info.GetString("_TargetPath");
      _Data = info.GetString("_Data");
    }

    #endregion
  }
}
