// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.ObjectModel;

namespace TelveVo.Create3D
{
    public partial interface ICollisionDetector : IPropertyContainer
    {
        string Name { get; set; }
        bool IsActive { get; set; }
        double Tolerance { get; set; }
        ReadOnlyCollection<NodeListEntry> NodeListA { get; }
        ReadOnlyCollection<NodeListEntry> NodeListB { get; }
        /// <summary>The minimum distance between list A and list B within the range, as records.</summary>
        ReadOnlyCollection<ICollisionRecord> TestMinimumDistance(double maxRange);
    }
}
