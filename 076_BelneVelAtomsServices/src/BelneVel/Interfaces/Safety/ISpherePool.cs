/*
 * Shared pool of dynamic tool spheres, handed out by tool number. RequestSphere takes a sphere for
 * a tool, ReleaseSpheres gives spheres back by sphere number, and ResetToDefaults resets one tool.
 * GetSpheres lists a tool's spheres. Count, Size, RemainingSpheresCount and MaxSpheresPerTool give
 * the pool's figures. SphereIndexes is refreshed through RefreshSphereIndexes, and SpheresChanged
 * tells listeners about changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BelneVel.Interfaces.Safety
{
    public interface ISpherePool
    {
        event SpheresChangedEventHandler SpheresChanged;

        int Count { get; }
        bool IsSorting { get; }
        int MaxSpheresPerTool { get; }
        int RemainingSpheresCount { get; }
        int Size { get; }
        ReadOnlyCollection<IUIntValueData> SphereIndexes { get; }
        ReadOnlyCollection<IDynamicSafetyToolSphere> Spheres { get; }

        ReadOnlyCollection<ISafetyToolSphere> GetSpheres(uint toolNumber);
        void RefreshSphereIndexes();
        void ReleaseSpheres(IEnumerable<uint> sphereNumbersToRemove);
        IDynamicSafetyToolSphere RequestSphere(uint toolNumber);
        void ResetToDefaults(uint toolNumber);
    }

    public delegate void SpheresChangedEventHandler(object sender, SpheresChangedEventArgs args);
}
