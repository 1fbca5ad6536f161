using Syritia.Components;

namespace BelneVel.Diff
{
    /// <summary>
    /// The component of this assembly, loaded by the component framework; commands get their services through it.
    /// </summary>
    public class DiffComponent : SyritiaComponent
    {
    }
}
