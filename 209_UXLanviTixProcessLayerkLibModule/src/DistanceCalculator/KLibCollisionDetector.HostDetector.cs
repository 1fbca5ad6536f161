using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator;

/// <summary>
/// The members of the host's detector interface whose types differ from this detector's own members: the host
/// reads the colliding pairs and the properties as a sequence.
/// </summary>
internal partial class KLibCollisionDetector
{
    /// <summary>
    /// One pair for a collision found by <see cref="TestOneCollision"/>; the kLib state test names no nodes, so
    /// the pair holds the records' nodes (none for the state test).
    /// </summary>
    IList<CollisionPair> ICollisionDetector.TestOneCollision()
    {
        return this.TestOneCollision().Select(x => new CollisionPair(x.NodeA, x.NodeB)).ToList();
    }

    IEnumerable<IProperty> IPropertyContainer.Properties => this.Properties;
}
