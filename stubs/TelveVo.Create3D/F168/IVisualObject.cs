// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>An object shown in the 3D world (component, feature, frame).</summary>
    public interface IVisualObject
    {
        bool IsValid { get; }

        bool IsVisible { get; set; }
    }
}
