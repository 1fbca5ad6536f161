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

        /// <summary>Raised when the node's transformation in world changes.</summary>
        event EventHandler TransformationChanged;

        /// <summary>The node's own material (used when <see cref="MaterialInheritance"/> is not Inherit).</summary>
        IMaterial Material { get; set; }

        MaterialInheritance MaterialInheritance { get; set; }

        /// <summary>Adds a child node of that name.</summary>
        ISimNode AddChild(string name);

        IMaterial HighlightMaterial { get; set; }

        bool IsHighlighted { get; set; }

        IBehavior CreateBehaviorByType(BehaviorType type);

        IFeature RootFeature { get; }

        IGeometry Geometry { get; }

        /// <summary>All features of the node's feature tree.</summary>
        System.Collections.Generic.IEnumerable<IFeature> Features { get; }

        Matrix GetFeatureTransformationInWorld(IFeature feature);

        IDof Dof { get; }
        JointType DofType { get; }
        void UpdateScene();

        event EventHandler<NameChangedEventArgs> NameChanged;

        void Delete();

        bool IsVisible { get; }
        IList<IProperty> Properties { get; }
    }
}
