namespace Syritia.Components
{
    /// <summary>
    /// Shows that an operation of unknown length is running (a moving marquee with a message).
    /// </summary>
    public interface IMarqueeService
    {
        void Begin();

        void SetMessage(string message);

        void End();
    }
}
