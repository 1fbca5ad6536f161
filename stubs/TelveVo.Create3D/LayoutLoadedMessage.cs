// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Published by the host when a layout has been loaded.</summary>
    public class LayoutLoadedMessage
    {
        public LayoutLoadedMessage(LayoutLoadingStatus loadingStatus)
        {
            LoadingStatus = loadingStatus;
        }

        public LayoutLoadingStatus LoadingStatus { get; }
    }
}
