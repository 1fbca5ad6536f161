namespace Syritia.Components
{
    /// <summary>
    /// The message logs of the application, one log per category.
    /// </summary>
    public interface IMessageLogs2
    {
        IMessageLog2 GetMessageLog(string category);

        void ClearMessageLog(string category);

        void Show();

        void Show(string category);
    }
}
