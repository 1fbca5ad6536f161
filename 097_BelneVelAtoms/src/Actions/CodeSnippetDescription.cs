/*
 * CodeSnippetDescription is a named object holding a snippet's language, storage type and body
 * text. The three fields travel together through every path: SetState for copies, .NET
 * serialization, and the store's reader and writer, under the keys "_Language", "_StorageType" and
 * "_Body". Only the constructor that takes InitializeArgs sets a default, making StorageType
 * Embedded to match the DefaultValue attribute on the property.
 */
namespace BelneVel.Atoms.Actions {
  using System;
  using System.ComponentModel;
  using System.Runtime.Serialization;
  using Syritia.Internal.ObjectStore.Data;
  using Syritia.Internal.ObjectStore.DomainObjects;
  using Syritia.Internal.ObjectStore.Model;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  
  
  [Serializable()]
  public class CodeSnippetDescription : NamedDomainObject, ICodeSnippetDescription, INamedDomainObject, IDomainObject, INotifyPropertyChanged {
    
    [Persistent()]
    private string _Language;
    
    /// <summary>
    /// Only the InitializeArgs constructor sets this to Embedded. The parameterless and id-based
    /// constructors leave the enum's default value until a load or a copy replaces it.
    /// </summary>
    [Persistent()]
    private CodeSnippetStorageType _StorageType;
    
    [Persistent()]
    private string _Body;
    
    public CodeSnippetDescription() {
    }
    
    public CodeSnippetDescription(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : 
        base(root, container, id, name, index, switches, parent) {
    }
    
    public CodeSnippetDescription(AutomationRoot root, string name, InitializeArgs args) : 
        base(root, name, args) {
      // The result of SetDefaultValue is written straight to the field, not through the
      // StorageType setter. Keep Embedded in step with the DefaultValue attribute on StorageType.
      this._StorageType = this.SetDefaultValue(CodeSnippetStorageType.Embedded);
    }
    
    public CodeSnippetDescription(CodeSnippetDescription original, AutomationComposite parent, CopyArguments args) : 
        base(original, parent, args) {
      this.SetState(original);
    }
    
    public CodeSnippetDescription(CodeSnippetDescription original) : 
        base(original) {
      this.SetState(original);
    }
    
    public CodeSnippetDescription(SerializationInfo info, StreamingContext context) : 
        base(info, context) {
      this._Language = info.GetString("_Language");
      // GetValue needs the enum type to convert the stored value back, while the two strings are
      // read with GetString.
      this._StorageType = ((CodeSnippetStorageType)(info.GetValue("_StorageType", typeof(CodeSnippetStorageType))));
      this._Body = info.GetString("_Body");
    }
    
    [DefaultName()]
    public virtual string Language {
      get {
        return this._Language;
      }
      set {
        base.SetField<string>("Language", ref this._Language, value);
      }
    }
    
    [DefaultValue(CodeSnippetStorageType.Embedded)]
    public virtual CodeSnippetStorageType StorageType {
      get {
        return this._StorageType;
      }
      set {
        base.SetField<CodeSnippetStorageType>("StorageType", ref this._StorageType, value);
      }
    }
    
    public virtual string Body {
      get {
        return this._Body;
      }
      set {
        base.SetField<string>("Body", ref this._Body, value);
      }
    }
    
    public override Type InterfaceType {
      get {
        return typeof(ICodeSnippetDescription);
      }
    }
    
    public override AutomationObject Clone() {
      return new CodeSnippetDescription(this);
    }
    
    /// <summary>
    /// original must be a CodeSnippetDescription, or the typed overload gets null from the as cast
    /// and throws on its first field access.
    /// </summary>
    protected override void SetState(AutomationObject original) {
      base.SetState(original);
      this.SetState((original as CodeSnippetDescription));
    }
    
    /// <summary>
    /// For strings, != compares content, so equal text copied from another instance raises no
    /// change. A null and an empty string count as different, so copying "" onto null does raise
    /// Language.
    /// </summary>
    private void SetState(CodeSnippetDescription original) {
      if ((this._Language != original._Language)) {
        this._Language = original._Language;
        this.OnPropertyChanged("Language");
      }
      // StorageType is compared by value, so copying Embedded onto Embedded raises nothing.
      if ((this._StorageType != original._StorageType)) {
        this._StorageType = original._StorageType;
        this.OnPropertyChanged("StorageType");
      }
      if ((this._Body != original._Body)) {
        this._Body = original._Body;
        this.OnPropertyChanged("Body");
      }
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
      return new CodeSnippetDescription(root, container, id, name, index, switches, parent);
    }
    
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
      return new CodeSnippetDescription(((CodeSnippetDescription)(original)), parent, args);
    }
    
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
      return new CodeSnippetDescription(root, name, args);
    }
    
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("_Language", this._Language);
      info.AddValue("_StorageType", this._StorageType);
      info.AddValue("_Body", this._Body);
    }
    
    /// <summary>
    /// Base fields are read first and then this class's three, in the same order that OnWriting
    /// writes them.
    /// </summary>
    protected override void OnReading(IFieldReader reader) {
      base.OnReading(reader);
      this._Language = reader.ReadValue<string>("_Language");
      this._StorageType = reader.ReadValue<CodeSnippetStorageType>("_StorageType");
      this._Body = reader.ReadValue<string>("_Body");
    }
    
    protected override void OnWriting(IFieldWriter writer) {
      base.OnWriting(writer);
      writer.Write("_Language", this._Language);
      writer.Write("_StorageType", this._StorageType);
      writer.Write("_Body", this._Body);
    }
  }
}
