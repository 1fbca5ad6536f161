using System.Collections.Generic;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator;

/// <summary>
/// The members of the host's detector interface whose types differ from this detector's own members: the host
/// reads the properties as a sequence.
/// </summary>
internal partial class KLibCollisionDetector
{
    IEnumerable<IProperty> IPropertyContainer.Properties => this.Properties;
}
