using System.Collections.Generic;
using System.Linq;
using LANDALIA.klib.kkin;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.kLibModules.Converter;

namespace UX.LanviTix.ProcessLayer.kLibModules
{
    /// <summary>
    /// Converts the world's components as the host hands them out (a read-only list).
    /// </summary>
    public static class KLibConverterExtensions
    {
        /// <summary>Converts a snapshot of the components into one physics scene.</summary>
        public static PhysicsScene ConvertSimComponents(this IKLibConverter converter, IReadOnlyList<ISimComponent> components, bool convertExpressions = true)
        {
            return converter.ConvertSimComponents(components?.ToList(), convertExpressions);
        }
    }
}
