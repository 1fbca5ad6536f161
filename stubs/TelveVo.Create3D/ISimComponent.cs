// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ISimComponent : IPropertyContainer
    {
        IBehavior GetBehavior(BehaviorType type);
        string Name { get; set; }
        IComponentMetadata ComponentMetadata { get; }
        ISimNode RootNode { get; }
        System.Collections.Generic.IEnumerable<ISimNode> Nodes { get; }
        IRobot GetRobot();

        event EventHandler<BehaviorAddedEventArgs> BehaviorAdded;
        event EventHandler<BehaviorRemovingEventArgs> BehaviorRemoving;
        event EventHandler ObjectInvalidated;
        IList<IBehavior> Behaviors { get; }
        bool IsValid { get; }
        Matrix TransformationInReference { get; set; }
        Matrix TransformationInWorld { get; set; }
    }
}
