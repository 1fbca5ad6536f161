///
/// File: SignalsGroup.cs
/// Summary: The implementation of the SignalsGroup class.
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


namespace BelneVel.Atoms.Device
{   
/// <summary>
/// Signal group Aggregates signals.
/// </summary>
/// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup"]'/>
[Serializable]
//
// DO NOT MANUALLY CHANGE THIS FILE, IT IS GENERATED AUTOMATICALLY AND 
// ANY CHANGES MADE MANUALLY WILL LIKELY BE OVERWRITTEN.
//
// You may implement your own functionality in the partial class: 
//     BelneVel.Atoms.Device.SignalsGroup
//
public class SignalsGroup : NamedDomainObject, ISignalsGroup, IPersistentObject
{
#region Construction and destruction
    /// <summary>
    /// Creates a new instance of the SignalsGroup class.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.SignalsGroup"]'/>
    public SignalsGroup() : base()
    {
    }
    /// <summary>
    /// Creates a new instance of the SignalsGroup class.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.SignalsGroup1"]'/>
    public SignalsGroup(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent) :
        base(root, container, id, name, index, switches, parent)
    {
    }
    /// <summary>
    /// Creates a new instance of the SignalsGroup class.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.SignalsGroup2"]'/>
    public SignalsGroup(AutomationRoot root, string name, InitializeArgs args) :
        base(root, name, args)
    {
    }
    /// <summary>
    /// Initializes a new instance of the SignalsGroup class.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.SignalsGroup3"]'/>
    public SignalsGroup(SignalsGroup original, AutomationComposite parent, CopyArguments args) :
        base(original, parent, args)
    {
        // SignalsGroup has no fields of its own, so this copy only runs the base copy and the
        // empty overload.
        SetState(original);
    }
    /// <summary>
    /// Initializes a new instance of the SignalsGroup class.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.SignalsGroupCC"]'/>
    public SignalsGroup(SignalsGroup original) :
        base(original)
    {
        SetState(original);
    }
    /// <summary>
    /// Initializes a new instance of the SignalsGroup class.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.SignalsGroupCS"]'/>
    public SignalsGroup(SerializationInfo info, StreamingContext context) :
        base(info, context)
    {
    }
#endregion
#region Methods, properties and events

    /// <summary>
    /// Gets the SignalGroups associated with this SignalsGroup.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.SignalGroups"]'/>
    [DebuggerSymbol(Description="Gets the SignalGroups associated with this SignalsGroup.")]
    [Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public virtual IDomainObjectList<ISignalsGroup> SignalGroups
    {
        get
        {
            // A new wrapper on every read; the children are stored by the base under the name
            // "SignalGroups", so a group can hold groups.
            return new CompositionList<ISignalsGroup>(this, "SignalGroups");
        }
    }

    /// <summary>
    /// Gets the Signals associated with this SignalsGroup.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.Signals"]'/>
    [DebuggerSymbol(Description="Gets the Signals associated with this SignalsGroup.")]
    [Editor(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public virtual IDomainObjectList<ISignalDeclaration> Signals
    {
        get
        {
            // Signals are owned children kept under the name "Signals"; removing one removes it
            // from this group.
            return new CompositionList<ISignalDeclaration>(this, "Signals");
        }
    }
    /// <summary>
    /// Built once per type as "full type name, assembly name" and used as the persisted type name.
    /// </summary>
    static readonly string TypeInfoString = typeof(SignalsGroup).FullName + ", " + typeof(SignalsGroup).Assembly.GetName().Name;
    [KeepImplementation]
    string IPersistentObject.TypeInfo
    {
        get { return TypeInfoString; }
    }
    /// <summary>
    /// Gets the interface type corresponding to this AutomationObject.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.InterfaceType"]'/>
    [DebuggerSymbol(Description="Gets the interface type corresponding to this AutomationObject.")]
    public override Type InterfaceType { get { return typeof(ISignalsGroup); } }
    /// <summary>
    /// Creates an exact copy of this SignalsGroup.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.Clone"]'/>
    [DebuggerSymbol(Description="Creates an exact copy of this SignalsGroup.")]
    public override AutomationObject Clone()
    {
        return new SignalsGroup(this);
    }
#endregion

#region Implementation

#region Object creation methods
    /// <summary>
    /// Creates a new object but not of this actual type.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.Create"]'/>
    public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
    {
        return new SignalsGroup(root, container, id, name, index, switches, parent);
    }

    /// <summary>
    /// Creates an exact copy of an object but not of this actual type.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.Create1"]'/>
    public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
    {
        return new SignalsGroup((SignalsGroup)original, parent, args);
    }
    /// <summary>
    /// Creates a new object but not of this actual type.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.Create2"]'/>
    public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args)
    {
        return new SignalsGroup(root, name, args);
    }
#endregion
#region Serialization methods
#endregion
#region Copy methods
    /// <summary>
    /// Copies the state information from an original object.
    /// </summary>
    /// <include file='SignalsGroup.cs.doc' path='atoms/cs/doc[@for="SignalsGroup.SetState"]'/>
    protected override void SetState(AutomationObject original)
    {
        base.SetState(original);
        // The empty overload is kept so this has the same shape as the other types; a wrong
        // original type is not noticed here.
        SetState(original as SignalsGroup);
    }

    private void SetState(SignalsGroup original)
    {
    }
#endregion

#region Attribute fields
#endregion
#endregion
}
}
