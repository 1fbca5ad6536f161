// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelveVo.Create3D
{
    /// <summary>Tests the nodes of list A against the nodes of list B for collisions.</summary>
    public partial interface ICollisionDetector : IDisposable, IPropertyContainer
    {
        void SetNodeListA(IEnumerable<NodeListEntry> entries);

        void SetNodeListB(IEnumerable<NodeListEntry> entries);

        /// <summary>The collisions found, at most one record per node pair; empty when nothing collides.</summary>
        System.Collections.ObjectModel.ReadOnlyCollection<ICollisionRecord> TestOneCollision();

        string Name { get; set; }
        bool IsActive { get; set; }
        double Tolerance { get; set; }
        ReadOnlyCollection<NodeListEntry> NodeListA { get; }
        ReadOnlyCollection<NodeListEntry> NodeListB { get; }
        /// <summary>The minimum distance between list A and list B within the range, as records.</summary>
        ReadOnlyCollection<ICollisionRecord> TestMinimumDistance(double maxRange);
    }
}
