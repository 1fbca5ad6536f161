/*
 * CommandSubroutineDescription is a named object whose content is two compositions, Parameters and
 * CodeSnippets; it has no fields of its own. Each list getter builds a new CompositionList over
 * this object, keyed by the list's name, so the list content is not held in this class. Because
 * there are no fields, the private SetState has nothing to copy, and the class needs no
 * GetObjectData, OnReading or OnWriting overrides.
 */
namespace BelneVel.Atoms.Actions {
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Runtime.Serialization;
  using Syritia.Internal.ObjectStore.DomainObjects;
  using Syritia.Internal.ObjectStore.Model;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.Atoms.Device;
  
  
  [Serializable()]
  public class CommandSubroutineDescription : NamedDomainObject, ICommandSubroutineDescription, INamedDomainObject, IDomainObject, INotifyPropertyChanged {
    
    public CommandSubroutineDescription() {
    }
    
    public CommandSubroutineDescription(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) : 
        base(root, container, id, name, index, switches, parent) {
    }
    
    public CommandSubroutineDescription(AutomationRoot root, string name, InitializeArgs args) : 
        base(root, name, args) {
    }
    
    public CommandSubroutineDescription(CommandSubroutineDescription original, AutomationComposite parent, CopyArguments args) : 
        base(original, parent, args) {
      // Binds to the private SetState, which is empty, so this class copies no state itself.
      this.SetState(original);
    }
    
    public CommandSubroutineDescription(CommandSubroutineDescription original) : 
        base(original) {
      this.SetState(original);
    }
    
    public CommandSubroutineDescription(SerializationInfo info, StreamingContext context) : 
        base(info, context) {
    }
    
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<IParameterDescription> Parameters {
      get {
        // A new wrapper is built on every read, so two reads compared by reference are different
        // objects even though they name the same composition.
        return new CompositionList<IParameterDescription>(this, "Parameters");
      }
    }

    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    public virtual IDomainObjectList<ICodeSnippetDescription> CodeSnippets {
      get {
        return new CompositionList<ICodeSnippetDescription>(this, "CodeSnippets");
      }
    }
    
    public override Type InterfaceType {
      get {
        return typeof(ICommandSubroutineDescription);
      }
    }
    
    public override AutomationObject Clone() {
      return new CommandSubroutineDescription(this);
    }
    
    /// <summary>
    /// If original is some other type, the as cast passes null to the typed overload; that overload
    /// is empty, so nothing fails here.
    /// </summary>
    protected override void SetState(AutomationObject original) {
      base.SetState(original);
      this.SetState((original as CommandSubroutineDescription));
    }
    
    private void SetState(CommandSubroutineDescription original) {
    }

    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) {
      return new CommandSubroutineDescription(root, container, id, name, index, switches, parent);
    }
    
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args) {
      // The direct cast throws InvalidCastException if original is not a
      // CommandSubroutineDescription.
      return new CommandSubroutineDescription(((CommandSubroutineDescription)(original)), parent, args);
    }
    
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) {
      return new CommandSubroutineDescription(root, name, args);
    }
  }
}
