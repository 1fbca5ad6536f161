// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ICustomizationService
    {
        string GetImagePath(string imageName);

        /// <summary>Path of the icon file of the given name in the host's current theme.</summary>
        string GetIconPath(string iconName);
    }
}
