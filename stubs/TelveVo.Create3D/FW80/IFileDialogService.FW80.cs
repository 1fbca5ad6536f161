// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IFileDialogService
    {
        /// <summary>Shows a save dialog; returns the chosen path, or null when cancelled.</summary>
        string SaveFileDialog(string initialDirectory, string fileName, string filter, string defaultExtension);
    }
}
