// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IApplication
    {
        /// <summary>The host's main 3D window.</summary>
        IWindow3D MainWindow { get; }
    }
}
