using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.EditorsAdapter.TouchUp
{
    /// <summary>
    /// Provides controller device info for a given file path.
    /// </summary>
    public interface IControllerDataProvider
    {
        /// <summary>
        /// Returns the controller device info for the given file path.
        /// </summary>
        FullDeviceInfo GetDeviceInfo( string filePath );
    }
}
