// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IWorld
    {
        void DeleteView(IView3D view);

        void UpdateView(IView3D view);
    }
}
