/*
 * BarrierStatement is a statement with one persisted flag, NoWait, and a read-only view of the
 * barrier that refers to it. The flag takes the same paths as Barrier's list: it is copied by
 * SetState, and it is serialized by .NET and by the store's reader and writer, always under the
 * key "_NoWait". The Barrier property has no field behind it; its getter asks the base for the
 * consumer registered under the name "Barrier".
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
  public class BarrierStatement : Statement, IBarrierStatement, IStatement, INamedDomainObject, IDomainObject, INotifyPropertyChanged {
    
    /// <summary>
    /// A bool, so it is compared and copied by value; it stays false until it is set, loaded or
    /// copied.
    /// </summary>
    [Persistent()]
    private bool _NoWait;
    
    public BarrierStatement() {
    }
    
    public BarrierStatement(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : 
        base(root, container, id, name, index, switches, parent) {
    }
    
    public BarrierStatement(AutomationRoot root, string name, InitializeArgs args) : 
        base(root, name, args) {
    }
    
    public BarrierStatement(BarrierStatement original, AutomationComposite parent, CopyArguments args) : 
        base(original, parent, args) {
      // Binds to the private SetState(BarrierStatement), which copies only NoWait.
      this.SetState(original);
    }
    
    public BarrierStatement(BarrierStatement original) : 
        base(original) {
      this.SetState(original);
    }
    
    public BarrierStatement(SerializationInfo info, StreamingContext context) : 
        base(info, context) {
      this._NoWait = info.GetBoolean("_NoWait");
    }
    
    public virtual bool NoWait {
      get {
        return this._NoWait;
      }
      set {
        base.SetField<bool>("NoWait", ref this._NoWait, value);
      }
    }
    
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    public virtual IBarrier Barrier {
      get {
        // Nothing is cached: every read asks GetConsumer again, keyed by the association name.
        return this.GetConsumer<IBarrier>("Barrier");
      }
      set {
      }
    }
    
    public override Type InterfaceType {
      get {
        return typeof(IBarrierStatement);
      }
    }
    
    public override AutomationObject Clone() {
      return new BarrierStatement(this);
    }
    
    /// <summary>
    /// original must be a BarrierStatement, or the as cast yields null and the private overload
    /// throws when it reads original._NoWait.
    /// </summary>
    protected override void SetState(AutomationObject original) {
      base.SetState(original);
      this.SetState((original as BarrierStatement));
    }
    
    private void SetState(BarrierStatement original) {
      // A change is raised only when the value differs; copying false onto false raises nothing.
      if ((this._NoWait != original._NoWait)) {
        this._NoWait = original._NoWait;
        this.OnPropertyChanged("NoWait");
      }
    }
    
    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
      return new BarrierStatement(root, container, id, name, index, switches, parent);
    }
    
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
      return new BarrierStatement(((BarrierStatement)(original)), parent, args);
    }
    
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
      return new BarrierStatement(root, name, args);
    }
    
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("_NoWait", this._NoWait);
    }
    
    protected override void OnReading(IFieldReader reader) {
      base.OnReading(reader);
      this._NoWait = reader.ReadValue<bool>("_NoWait");
    }
    
    protected override void OnWriting(IFieldWriter writer) {
      base.OnWriting(writer);
      writer.Write("_NoWait", this._NoWait);
    }
    
    protected override void OnRemoved(AutomationComposite obj) {
      // The class holds no object references of its own, so this override and the next two only
      // pass the call on to the base.
      base.OnRemoved(obj);
    }
    
    protected override void OnSupplierRemoved(AutomationObject obj) {
      base.OnSupplierRemoved(obj);
    }
    
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original) {
      base.OnResolveReferences(copyRoot, originalRoot, original);
    }
  }
}
