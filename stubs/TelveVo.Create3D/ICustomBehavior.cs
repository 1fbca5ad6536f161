// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A behaviour an add-on adds to components.</summary>
    public interface ICustomBehavior : IBehavior, System.IDisposable
    {
        /// <summary>The node of the component the behaviour belongs to.</summary>
        ISimNode Node { get; }
    }
}
