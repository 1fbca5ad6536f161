/*
 * CallParameter pairs a reference to a domain property, Target, with a TargetValueType value.
 * Target is stored as an ObjectReference and resolved through GetSupplier on every read, while
 * Value is kept as a plain field. Both fields go through the same copy, serialization, store
 * read/write and removal paths, using the keys "_Target" and "_Value". When the referenced
 * property is removed, OnSupplierRemoved takes a memento and then clears the reference.
 */
namespace BelneVel.Atoms.Actions {
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Runtime.Serialization;
  using Syritia.Internal.ObjectStore.Data;
  using Syritia.Internal.ObjectStore.DomainObjects;
  using Syritia.Internal.ObjectStore.Model;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  
  
  [Serializable()]
  public class CallParameter : DomainObject, ICallParameter, IDomainObject {
    
    /// <summary>
    /// Holds the reference, not the property itself; OnSupplierRemoved sets it to null once the
    /// target is gone.
    /// </summary>
    [Persistent()]
    private ObjectReference _Target;
    
    [Persistent()]
    private TargetValueType _Value;
    
    public CallParameter() {
    }
    
    public CallParameter(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : 
        base(root, container, id, name, index, switches, parent) {
    }
    
    public CallParameter(AutomationRoot root, string name, InitializeArgs args) : 
        base(root, name, args) {
    }
    
    public CallParameter(CallParameter original, AutomationComposite parent, CopyArguments args) : 
        base(original, parent, args) {
      this.SetState(original);
    }
    
    public CallParameter(CallParameter original) : 
        base(original) {
      this.SetState(original);
    }
    
    public CallParameter(SerializationInfo info, StreamingContext context) : 
        base(info, context) {
      this._Target = (info.GetValue("_Target", typeof(ObjectReference)) as ObjectReference);
      this._Value = ((TargetValueType)(info.GetValue("_Value", typeof(TargetValueType))));
    }
    
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    public virtual IDomainProperty Target {
      get {
        // Resolved from the stored reference on every read, so the result follows whatever that
        // reference currently points to.
        return this.GetSupplier<IDomainProperty>(this._Target);
      }
      set {
        base.SetSupplier<IDomainProperty>("Target", ref this._Target, value);
      }
    }
    
    public virtual TargetValueType Value {
      get {
        return this._Value;
      }
      set {
        base.SetField<TargetValueType>("Value", ref this._Value, value);
      }
    }
    
    public override Type InterfaceType {
      get {
        return typeof(ICallParameter);
      }
    }
    
    public override AutomationObject Clone() {
      return new CallParameter(this);
    }
    
    protected override void SetState(AutomationObject original) {
      base.SetState(original);
      this.SetState((original as CallParameter));
    }
    
    /// <summary>
    /// Target is cloned with this object as owner instead of being shared, while Value is assigned
    /// directly. Each field raises its own change, and only when it differs; if both references are
    /// null, nothing is cloned.
    /// </summary>
    private void SetState(CallParameter original) {
      if ((this._Target != original._Target)) {
        this._Target = ObjectReference.Clone(original._Target, this);
        this.OnPropertyChanged("Target");
      }
      if ((this._Value != original._Value)) {
        this._Value = original._Value;
        this.OnPropertyChanged("Value");
      }
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
      return new CallParameter(root, container, id, name, index, switches, parent);
    }
    
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
      return new CallParameter(((CallParameter)(original)), parent, args);
    }
    
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
      return new CallParameter(root, name, args);
    }
    
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("_Target", this._Target, typeof(ObjectReference));
      info.AddValue("_Value", this._Value);
    }
    
    protected override void OnReading(IFieldReader reader) {
      base.OnReading(reader);
      this._Target = ObjectReference.Read(this, reader, "_Target");
      this._Value = reader.ReadValue<TargetValueType>("_Value");
    }
    
    protected override void OnWriting(IFieldWriter writer) {
      base.OnWriting(writer);
      ObjectReference.Write(writer, "_Target", this._Target);
      writer.Write("_Value", this._Value);
    }
    
    protected override void OnRemoved(AutomationComposite obj) {
      // As in Barrier, the reference helper runs before base.OnRemoved.
      ObjectReference.OnSourceRemoved(this._Target, obj);
      base.OnRemoved(obj);
    }
    
    protected override void OnSupplierRemoved(AutomationObject obj) {
      base.OnSupplierRemoved(obj);
      // Casting both sides to object makes this a reference-identity test that no overloaded ==
      // can change. The test uses the resolved Target, not the stored reference.
      if ((((object)(obj)) == ((object)(this.Target)))) {
        // The memento is taken before the field is cleared and the change is raised.
        base.CreateMemento();
        this._Target = null;
        this.OnPropertyChanged("Target");
      }
    }
    
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original) {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      // The reference is rebuilt from the original's reference, relative to the copy and original
      // roots. original must be a CallParameter for the cast and the field access to work.
      this._Target = ObjectReference.OnResolveReference(copyRoot, this, originalRoot, ((original as CallParameter))._Target);
    }
  }
}
