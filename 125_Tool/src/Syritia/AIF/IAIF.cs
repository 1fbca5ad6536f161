namespace Syritia.AIF
{
    /// <summary>
    /// Application interface of the tool that drives the soft-PLC IDE: its COM application object.
    /// </summary>
    public interface IAIF
    {
        /// <summary>
        /// The soft-PLC IDE's application object; null when the IDE is not available.
        /// </summary>
        SYRITIALib.Application MPApplication { get; }

        /// <summary>
        /// Connects the tool to the soft-PLC IDE (starts it if needed).
        /// </summary>
        void InitializeMP();
    }
}
