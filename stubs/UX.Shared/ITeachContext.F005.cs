// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ITeachContext
    {
        /// <summary>Whether a teach action runs.</summary>
        bool IsActive { get; }
    }
}
