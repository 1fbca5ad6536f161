/*
 * Contract for turning a list of simulation components into a kLib physics scene; expressions are
 * converted unless the caller passes false.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Converter
{
    using System.Collections.Generic;
    using LANDALIA.klib;
    using LANDALIA.klib.kkin;
    using TelveVo.Create3D;

    // ReSharper disable once InconsistentNaming
    public interface IKLibConverter
    {
        PhysicsScene ConvertSimComponents(IList<ISimComponent> components, bool convertExpressions = true);
    }
}
