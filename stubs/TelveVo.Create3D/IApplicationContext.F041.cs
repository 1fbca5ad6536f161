// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IApplicationContext
    {
        /// <summary>Makes the context with the id (e.g. "Teach") the active one.</summary>
        void SetContext(string id);
    }
}
