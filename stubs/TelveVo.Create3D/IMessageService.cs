// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IMessageService
    {
        void AppendMessage(string message, MessageLevel level = MessageLevel.Info);

        /// <summary>Writes the message to the output; showMessageBox also shows it in a message box.</summary>
        void AppendMessage(string message, MessageLevel level, bool showMessageBox);
    }
}
