using Syritia.Archive;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.Diff.Service.Safety
{
    /// <summary>
    /// The interface for a safety persistence.
    /// </summary>
    public interface ISafetyPersistence
    {
        /// <summary>
        /// Gets the device controller.
        /// </summary>
        /// <value>
        /// The device controller.
        /// </value>
        IDeviceController DeviceController { get; }
        /// <summary>
        /// Gets the activation code.
        /// </summary>
        /// <param name="notAvailableText">The not available text.</param>
        /// <returns>The activation code.</returns>
        string GetActivationCode(string notAvailableText);
        /// <summary>
        /// Gets the formatted crc key.
        /// </summary>
        /// <param name="notAvailableText">The not available text.</param>
        /// <returns>The crc key.</returns>
        string GetFormattedCrc(string notAvailableText);
        /// <summary>
        /// Gets the archive folder of the safety configuration.
        /// </summary>
        /// <returns>The repository.</returns>
        IArchiveFolder GetRepository();
        /// <summary>
        /// Loads the safety Descritpion.
        /// </summary>
        /// <returns>The safety descritpion.</returns>
        ISafetyDescription LoadSafetyDeviceDescription();
        /// <summary>
        /// Saves the safety Description.
        /// </summary>
        /// <param name="safetyDescription">The safety description.</param>
        void SaveSafetyDeviceDescription([NotNull] ISafetyDescription safetyDescription);
    }
}
