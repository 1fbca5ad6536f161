/*
 * Barrier is a synchronisation object whose one persisted field is a list of references to barrier
 * statements. The list is created lazily by the BarrierStatements getter, copied by SetState,
 * saved and loaded through .NET serialization and through the store's field reader and writer, and
 * pruned when a referenced statement is removed. Every persistence path uses the key
 * "_BarrierStatements", so the deserialization constructor, GetObjectData, OnReading and OnWriting
 * must agree on it.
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
  public class Barrier : SynchronisationObject, IBarrier, ISynchronisationObject, INamedDomainObject, IDomainObject, INotifyPropertyChanged {
    
    /// <summary>
    /// Stays null until the getter, a load or a copy sets it. OnSupplierRemoved checks it for null;
    /// the other members pass it as it is to the ObjectReferenceList helpers.
    /// </summary>
    [Persistent()]
    private ObjectReferenceList _BarrierStatements;
    
    public Barrier() {
    }
    
    public Barrier(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : 
        base(root, container, id, name, index, switches, parent) {
    }
    
    public Barrier(AutomationRoot root, string name, InitializeArgs args) : 
        base(root, name, args) {
    }
    
    public Barrier(Barrier original, AutomationComposite parent, CopyArguments args) : 
        base(original, parent, args) {
      // Overload resolution binds this to the private SetState(Barrier), so only this class's list
      // is copied here and the virtual chain through base.SetState is not run.
      this.SetState(original);
    }
    
    public Barrier(Barrier original) : 
        base(original) {
      this.SetState(original);
    }
    
    public Barrier(SerializationInfo info, StreamingContext context) : 
        base(info, context) {
      // GetValue throws SerializationException if the key is absent; a stored null leaves the
      // field null.
      this._BarrierStatements = (info.GetValue("_BarrierStatements", typeof(ObjectReferenceList)) as ObjectReferenceList);
    }
    
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<IBarrierStatement> BarrierStatements {
      get {
        if ((this._BarrierStatements == null)) {
          this._BarrierStatements = new ObjectReferenceList(this);
        }
        // Each read returns a new wrapper over the same backing list, so edits made through any
        // wrapper land in _BarrierStatements.
        return new AssociationList<IBarrierStatement>(this._BarrierStatements, "BarrierStatements");
      }
    }
    
    public override Type InterfaceType {
      get {
        return typeof(IBarrier);
      }
    }
    
    public override AutomationObject Clone() {
      return new Barrier(this);
    }
    
    /// <summary>
    /// original must be a Barrier; otherwise the as cast gives null and the private overload throws
    /// NullReferenceException when it reads original's field. Base state is copied before this
    /// class's own.
    /// </summary>
    protected override void SetState(AutomationObject original) {
      base.SetState(original);
      this.SetState((original as Barrier));
    }
    
    private void SetState(Barrier original) {
      // Compares references, not contents: when both lists are null nothing is cloned and no
      // change is raised. Otherwise the original's list is cloned with this object as owner, and
      // the current list is passed as the third argument.
      if ((this._BarrierStatements != original._BarrierStatements)) {
        this._BarrierStatements = ObjectReferenceList.Clone(original._BarrierStatements, this, this._BarrierStatements);
        this.OnPropertyChanged("BarrierStatements");
      }
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
      return new Barrier(root, container, id, name, index, switches, parent);
    }
    
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
      return new Barrier(((Barrier)(original)), parent, args);
    }
    
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
      return new Barrier(root, name, args);
    }
    
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
      info.AddValue("_BarrierStatements", this._BarrierStatements, typeof(ObjectReferenceList));
    }
    
    protected override void OnReading(IFieldReader reader) {
      base.OnReading(reader);
      this._BarrierStatements = ObjectReferenceList.Read(this, reader, "_BarrierStatements");
    }
    
    protected override void OnWriting(IFieldWriter writer) {
      base.OnWriting(writer);
      ObjectReferenceList.Write(writer, "_BarrierStatements", this._BarrierStatements);
    }
    
    protected override void OnRemoved(AutomationComposite obj) {
      // The list helper runs before base.OnRemoved, which is the reverse of the order used in the
      // other overrides.
      ObjectReferenceList.OnSourceRemoved(this._BarrierStatements, obj);
      base.OnRemoved(obj);
    }
    
    protected override void OnSupplierRemoved(AutomationObject obj) {
      base.OnSupplierRemoved(obj);
      if (((this._BarrierStatements != null) 
            && this._BarrierStatements.Contains(obj))) {
        // The memento is taken while obj is still in the list, before Remove changes it. When the
        // list is null or lacks obj, neither step runs.
        base.CreateMemento();
        this._BarrierStatements.Remove(obj);
      }
    }
    
    protected override void OnResolveReferences(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject original) {
      base.OnResolveReferences(copyRoot, originalRoot, original);
      this._BarrierStatements = ObjectReferenceList.OnResolveReference(copyRoot, this, originalRoot, ((original as Barrier))._BarrierStatements);
    }
  }
}
