using LanviTix.ProgrammingCore;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    /// <summary>
    /// The collision free path scope statement; its planner results are kept as named properties of the
    /// statement (see <see cref="CollisionFreePathStatementPropertyBox"/>).
    /// </summary>
    public interface ICollisionFreePathStatement : ILanviTixScopeStatement, IPropertyContainer
    {
    }
}
