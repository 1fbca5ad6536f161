// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ISimComponent : IPropertyContainer, IDisposable, IVisualObject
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

        event EventHandler<BehaviorRemovedEventArgs> BehaviorRemoved;

        /// <summary>The feature of that name in the component's node tree; null if none.</summary>
        IFeature FindFeature(string name);

        /// <summary>The node of that name in the component; null if none.</summary>
        ISimNode FindNode(string name);

        event EventHandler ParentChanged;

        void BeginChangeBatch();

        void EndChangeBatch();

        IMaterial Material { get; set; }

        bool IsLocked { get; set; }

        /// <summary>All features of the component's nodes.</summary>
        IEnumerable<IFeature> Features { get; }

        /// <summary>Identifier of the component in the layout.</summary>
        string VCID { get; }

        IEnumerable<Tuple<string, object>> PropertyNamesAndValues { get; }

        IBehavior FindBehavior(string name);
    }
}
