// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.

namespace TelveVo.Create3D
{
    public partial interface ITeachContext
    {
        /// <summary>Makes the scope the place where taught statements go, at the index (-1: at its end).</summary>
        void SetActiveStatement(IStatementScope scope, int index);
    }
}
