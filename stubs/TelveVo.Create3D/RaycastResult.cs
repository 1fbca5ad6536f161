// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>What a ray through a screen position hit.</summary>
    public partial class RaycastResult
    {
        public bool Hit { get; set; }

        public ISimNode Node { get; set; }

        /// <summary>The surface normal where the ray hit.</summary>
        public Vector3 Normal { get; set; }
    }
}
