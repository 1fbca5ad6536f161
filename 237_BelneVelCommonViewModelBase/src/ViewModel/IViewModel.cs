namespace BelneVel.Common.ViewModel
{
    /// <summary>
    /// A view model a view can be connected to.
    /// </summary>
    public interface IViewModel
    {
        bool IsConnected { get; }

        void Connect();

        void Disconnect();
    }
}
