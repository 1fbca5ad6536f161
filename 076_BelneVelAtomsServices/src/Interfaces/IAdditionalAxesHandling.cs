namespace BelneVel.AtomsServices.Interfaces
{
    using System.Collections.Generic;

    using Syritia.ObjectStore;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using Syritia.ObjectStore.Model;

    /// <summary>
    /// Defines a service for common operations on the additional axes option.
    /// </summary>
    public interface IAdditionalAxesHandling
    {
        #region methods

        /// <summary>
        /// Adds the given options to the given controller.
        /// </summary>
        /// <param name="controller"> The controller.</param>
        /// <param name="optionsToAdd"> The options to add.</param>
        void AggregateOptions(
            IDeviceController controller,
            IEnumerable<int> optionsToAdd);

        /// <summary>
        /// Determines if the option AggregateOptions can be called on the given controller.
        /// </summary>
        /// <param name="controller"> The controller.</param>
        /// <param name="optionsToAdd"> The options which are missing.</param>
        /// <returns> True/False.</returns>
        bool CanAggregateOptions(
            IDeviceController controller,
            out IEnumerable<int> optionsToAdd);

        /// <summary>
        /// Determines if the option ReplaceOptions can be called on the given controller.
        /// </summary>
        /// <param name="controller"> The controller.</param>
        /// <param name="optionsToReplace"> The options that will be replaced.</param>
        /// <returns> True/False.</returns>
        bool CanReplaceOptions(
            IDeviceController controller,
            out IEnumerable<int> optionsToReplace);

        /// <summary>
        /// Checks the given controller for installed Additional-axes options (inluding
        /// ProfiBus, DeviceNet and EtherCat).
        /// </summary>
        /// <param name="controller">The controller.</param>]
        /// <returns>A list with option descriptions.</returns>
        IEnumerable<IOptionDescription> GetAdditionalAxesOptions(
            IDeviceController controller);

        /// <summary>
        /// Provides the number of supported external axes.
        /// </summary>
        /// <param name="installedOptions">The installed controller options.</param>
        /// <returns> Number of supported external axes.</returns>
        int GetSupportedExternalAxes(
            IEnumerable<string> installedOptions);

        /// <summary>
        /// Provides the number of supported external axes.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="includeOtherOptions">Include axes that are supported through other means besides Additional axes option.</param>
        /// <returns> Number of supported external axes.</returns>
        int GetSupportedExternalAxes(
            IDeviceController controller,
            bool includeOtherOptions);

    /// <summary>
    /// Checks if the given controller contains "Add/Remove axes"-  and "Up to 3 external axes" -option.
    /// </summary>
    /// <param name="controller"></param>
    /// <returns> True/False. </returns>
        bool HasSufficientOptionSupport(
            IDeviceController controller);

        /// <summary>
        /// Returns the number from the given option.
        /// </summary>
        /// <param name="axesOption"> The option.</param>
        /// <returns> The number from the option.</returns>
        int ParseSupportedAxesDigit(string axesOption);

        /// <summary>
        /// Replaces the options "Up to 3 / 6 external axes" with the greater value
        /// given as option list.
        /// </summary>
        /// <param name="controller"> The controller.</param>
        /// <param name="optionsToAdd"> The options to add.</param>
        void ReplaceOptions(
            IDeviceController controller,
            IEnumerable<int> optionsToAdd);

        /// <summary>
        /// Determines if the controller supports the additional axes option.
        /// </summary>
        /// <param name="controller"> The controller.</param>
        /// <returns></returns>
        bool SupportsAdditionalAxesOption(
            IDeviceController controller);

        #endregion
    }
}
