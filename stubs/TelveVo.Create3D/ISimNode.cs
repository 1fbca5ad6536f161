// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ISimNode
    {
        string Name { get; set; }

        /// <summary>Whether the node is shown in the host's trees.</summary>
        bool IsVisibleInUI { get; }

        /// <summary>Whether the node is the root node of its component.</summary>
        bool IsComponentRoot { get; }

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

        /// <summary>Geometry the user put on the node besides the geometry its features build.</summary>
        IGeometry UserGeometry { get; }

        /// <summary>Builds the node's geometry again from its features.</summary>
        void Rebuild();
    }
}
