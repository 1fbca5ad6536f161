// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ISimNode
    {
        ISimNode Parent { get; }
        IEnumerable<ISimNode> Children { get; }
        IList<IBehavior> Behaviors { get; }
        ISimComponent Component { get; }
        bool IsValid { get; }
        bool IsWorldRootNode { get; }
        void RemoveBehavior(IBehavior behavior);
        Matrix TransformationInReference { get; set; }
        Matrix TransformationInWorld { get; set; }
        void AttachTo(ISimNode parent);
        T CreateBehavior<T>(string name) where T : IBehavior;
    }
}
