// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's splash screen shown while the host starts.</summary>
    public interface ISplashScreen
    {
        /// <summary>Shows a line of progress text under the product name.</summary>
        void SetAdditionalInfoText(string text);
    }
}
