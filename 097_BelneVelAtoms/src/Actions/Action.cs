///
/// File: Action.cs
/// Summary: The implementation of the Action class.
///
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Syritia.Internal.ObjectStore;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;

using Syritia.Atom;
using Syritia.ObjectStore.DomainObjects;


namespace BelneVel.Atoms.Actions
{   
/// <summary>
/// Aggregation that further aggregates statements to a logical group: for example sequential actions
/// </summary>
/// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action"]'/>
[Serializable]
//
// DO NOT MANUALLY CHANGE THIS FILE, IT IS GENERATED AUTOMATICALLY AND 
// ANY CHANGES MADE MANUALLY WILL LIKELY BE OVERWRITTEN.
//
// You may implement your own functionality in the partial class: 
//     BelneVel.Atoms.Actions.Action
//
public class Action : NamedDomainObject, IAction
{
#region Construction and destruction
    /// <summary>
    /// Creates a new instance of the Action class.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Action"]'/>
    public Action() : base()
    {
    }
    /// <summary>
    /// Creates a new instance of the Action class.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Action1"]'/>
    public Action(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) :
        base(root, container, id, name, index, switches, parent)
    {
    }
    /// <summary>
    /// Creates a new instance of the Action class.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Action2"]'/>
    public Action(AutomationRoot root, string name, InitializeArgs args) :
        base(root, name, args)
    {
        // Only objects made through this constructor get the Statement composition set up with its
        // type and a count of 1; the other constructors skip it.
        InitializeComposition("Statement", typeof(IStatement), 1);
    }
    /// <summary>
    /// Initializes a new instance of the Action class.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Action3"]'/>
    public Action(Action original, AutomationComposite parent, CopyArguments args) :
        base(original, parent, args)
    {
        // Copies the four scalar fields; Statement is a composition and is handled by the base
        // copy.
        SetState(original);
    }
    /// <summary>
    /// Initializes a new instance of the Action class.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.ActionCC"]'/>
    public Action(Action original) :
        base(original)
    {
        SetState(original);
    }
    /// <summary>
    /// Initializes a new instance of the Action class.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.ActionCS"]'/>
    public Action(SerializationInfo info, StreamingContext context) :
        base(info, context)
    {
        _Condition = info.GetString("_Condition");
        // Delay is in seconds, per the field comment.
        _Delay = info.GetDouble("_Delay");
        _WaitForCondition = info.GetBoolean("_WaitForCondition");
        // The keys must match GetObjectData; a stream missing one of the flags will not load.
        _SynchronousExecution = info.GetBoolean("_SynchronousExecution");
    }
#endregion
#region Methods, properties and events

    /// <summary>
    /// Gets or sets the Condition associated with this Action.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Condition"]'/>
    [DebuggerSymbol(Description="Gets or sets the Condition associated with this Action.")]
    public virtual string Condition
    {
        get
        {
            return _Condition;
        }
        set
        {
            SetField<string>("Condition", ref _Condition, value);
        }
    }
    /// <summary>
    /// Gets or sets the Delay associated with this Action.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Delay"]'/>
    [DebuggerSymbol(Description="Gets or sets the Delay associated with this Action.")]
    public virtual double Delay
    {
        get
        {
            return _Delay;
        }
        set
        {
            SetField<double>("Delay", ref _Delay, value);
        }
    }
    /// <summary>
    /// Gets or sets the WaitForCondition associated with this Action.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.WaitForCondition"]'/>
    [DebuggerSymbol(Description="Gets or sets the WaitForCondition associated with this Action.")]
    public virtual bool WaitForCondition
    {
        get
        {
            return _WaitForCondition;
        }
        set
        {
            SetField<bool>("WaitForCondition", ref _WaitForCondition, value);
        }
    }
    /// <summary>
    /// Gets or sets the SynchronousExecution associated with this Action.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.SynchronousExecution"]'/>
    [DebuggerSymbol(Description="Gets or sets the SynchronousExecution associated with this Action.")]
    public virtual bool SynchronousExecution
    {
        get
        {
            return _SynchronousExecution;
        }
        set
        {
            SetField<bool>("SynchronousExecution", ref _SynchronousExecution, value);
        }
    }

    /// <summary>
    /// Gets or sets the Statement associated with this Action.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Statement"]'/>
    [DebuggerSymbol(Description="Gets or sets the Statement associated with this Action.")]
    public virtual IStatement Statement
    {
        get
        {
            return GetComposition<IStatement>("Statement");
        }
        set
        {
            // Setting through SetComposition makes this Action the owner of the statement.
            SetComposition<IStatement>("Statement", value);
        }
    }

    /// <summary>
    /// Gets the ActionNode associated with this Action.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.ActionNode"]'/>
    [DebuggerSymbol(Description="Gets the ActionNode associated with this Action.")]
    public virtual BelneVel.Atoms.Path.IActionNode ActionNode
    {
        get
        {
            // Gives null when the parent is not an action node, for example when the Action has no
            // parent.
            return Parent as BelneVel.Atoms.Path.IActionNode;
        }
    }
    /// <summary>
    /// Gets the interface type corresponding to this AutomationObject.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.InterfaceType"]'/>
    [DebuggerSymbol(Description="Gets the interface type corresponding to this AutomationObject.")]
    public override Type InterfaceType { get { return typeof(IAction); } }
    /// <summary>
    /// Creates an exact copy of this Action.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Clone"]'/>
    [DebuggerSymbol(Description="Creates an exact copy of this Action.")]
    public override AutomationObject Clone()
    {
        return new Action(this);
    }
#endregion

#region Implementation

#region Object creation methods
    /// <summary>
    /// Creates a new object but not of this actual type.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Create"]'/>
    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
        return new Action(root, container, id, name, index, switches, parent);
    }

    /// <summary>
    /// Creates an exact copy of an object but not of this actual type.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Create1"]'/>
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
        return new Action((Action)original, parent, args);
    }
    /// <summary>
    /// Creates a new object but not of this actual type.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Create2"]'/>
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
        return new Action(root, name, args);
    }
#endregion
#region Serialization methods
    /// <summary>
    /// Returns data necessary to serialize attribute values.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.GetObjectData"]'/>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("_Condition", _Condition);
        // Stored as a double; 0 means no delay.
        info.AddValue("_Delay", _Delay);
        info.AddValue("_WaitForCondition", _WaitForCondition);
        info.AddValue("_SynchronousExecution", _SynchronousExecution);
    }
#endregion
#region Reading and writing
    /// <summary>
    /// Called after all attributes and associations have been read with this object
    /// being current.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.OnReading"]'/>
    protected override void OnReading(IFieldReader reader)
    {
        base.OnReading(reader);
        _Condition = reader.ReadValue<string>("_Condition");
        // The read order follows OnWriting, after the base fields.
        _Delay = reader.ReadValue<double>("_Delay");
        _WaitForCondition = reader.ReadValue<bool>("_WaitForCondition");
        _SynchronousExecution = reader.ReadValue<bool>("_SynchronousExecution");
    }
    /// <summary>
    /// Called before any attributes or associations have been written with this
    /// object being current.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.OnWriting"]'/>
    protected override void OnWriting(IFieldWriter writer)
    {
        base.OnWriting(writer);
        writer.Write("_Condition", _Condition);
        writer.Write("_Delay", _Delay);
        writer.Write("_WaitForCondition", _WaitForCondition);
        writer.Write("_SynchronousExecution", _SynchronousExecution);
    }
#endregion
#region Copy methods
    /// <summary>
    /// Copies the state information from an original object.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.SetState"]'/>
    protected override void SetState(AutomationObject original)
    {
        base.SetState(original);
        // A non-Action original turns into null here, which the private overload does not allow.
        SetState(original as Action);
    }

    private void SetState(Action original)
    {
        if (_Condition != original._Condition)
        {
            _Condition = original._Condition;
            OnPropertyChanged("Condition");
        }
        // An exact double comparison; NaN never compares equal, so a NaN delay is copied and
        // raises a change every time.
        if (_Delay != original._Delay)
        {
            _Delay = original._Delay;
            OnPropertyChanged("Delay");
        }
        if (_WaitForCondition != original._WaitForCondition)
        {
            _WaitForCondition = original._WaitForCondition;
            OnPropertyChanged("WaitForCondition");
        }
        if (_SynchronousExecution != original._SynchronousExecution)
        {
            _SynchronousExecution = original._SynchronousExecution;
            OnPropertyChanged("SynchronousExecution");
        }
    }
#endregion

#region Attribute fields
    /// <summary>
    /// Condition for syncronization, that is, wait until specified condition is true
    /// before executing actions. for example.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Condition1"]'/>
    [Persistent]
    private string _Condition;

    /// <summary>
    /// Specifies the amount of seconds action is delayed.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.Delay1"]'/>
    [Persistent]
    private double _Delay;

    /// <summary>
    /// Controls how to interpret the field Condition. If true wait until the condition is meet before executing
    /// actions. if false then check condition immediately and if true execute actions, otherwise skip actions and
    /// continue. If no condition specified then this flag does not make sense.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.WaitForCondition1"]'/>
    [Persistent]
    private bool _WaitForCondition;

    /// <summary>
    /// This flag has meaning only if the actual Action object has more than one child statement. If true, then synchronously execute the actions, 
    /// otherwise asynchronously.
    /// </summary>
    /// <include file='Action.cs.doc' path='atoms/cs/doc[@for="Action.SynchronousExecution1"]'/>
    [Persistent]
    private bool _SynchronousExecution;

#endregion
#endregion
}
}
