using System.Collections.Generic;
using LanviTix.ProgrammingCore;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    /// <summary>
    /// The collision free path scope statement; its planner results are kept as named properties of the
    /// statement (see <see cref="CollisionFreePathStatementPropertyBox"/>), its child statements are the planned
    /// and via positions.
    /// </summary>
    public interface ICollisionFreePathStatement : ILanviTixScopeStatement, IPropertyContainer
    {
        /// <summary>The statement's properties; removing one deletes it from the statement.</summary>
        new IList<IProperty> Properties { get; }

        /// <summary>Removes all child statements.</summary>
        void Clear();
    }
}
