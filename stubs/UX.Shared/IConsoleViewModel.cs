// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial interface IConsoleViewModel
    {
        void AppendMessage(string message);

        void AppendError(string message);

        void AppendError(string message, System.Exception exception);

        /// <summary>Writes the text as it is into the console.</summary>
        void AppendText(string text);
    }
}
