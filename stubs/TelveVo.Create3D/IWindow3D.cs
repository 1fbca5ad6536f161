// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A 3D window of the host with its camera.</summary>
    public partial interface IWindow3D
    {
        IView3D Camera { get; }
        void Render();

        /// <summary>The size in world units of one pixel at the point.</summary>
        double GetProjectedPointPixelSize(Vector3 point);

        /// <summary>Shows the view in the window, moving the camera there smoothly when animated.</summary>
        void ApplyView(IView3D view, bool animate);

        /// <summary>Casts a ray from the frame's position along its approach axis into the scene, up to the distance.</summary>
        RaycastResult RaycastScene(Matrix rayOrigin, double distance);

        System.Windows.Point WorldToScreenPosition(Vector3 position);

        RaycastResult RaycastScene(int x, int y, bool ignoreHidden, PickPrimitives primitives, bool pickHelpers);
    }
}
