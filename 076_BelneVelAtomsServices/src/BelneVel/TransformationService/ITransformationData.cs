using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.TransformationService
{
    /// <summary>
    /// Provides transformation relevant data
    /// </summary>
    public interface ITransformationData
    {
        /// <summary>
        /// Gets an indication whether controller activation handling is completely suppressed.
        /// </summary>
        bool ControllerActivationSuppressed { get; }

        /// <summary>
        /// Gets the controllers to be transformed.
        /// </summary>
        IReadOnlyList<IDeviceController> Controllers { get; }

        /// <summary>
        /// Gets an indication whether package building is completely suppressed.
        /// </summary>
        bool PackageBuildingSuppressed { get; }

        /// <summary>
        /// Gets an indication whether rule validation is completely suppressed.
        /// </summary>
        bool RuleValidationSuppressed { get; }

        /// <summary>
        /// Gets a list of extensions that should not be transformed
        /// </summary>
        IReadOnlyList<string> SuppressedExtensions { get; }

        /// <summary>
        /// Gets a list of extensions that should be transformed
        /// </summary>
        IReadOnlyList<string> SelectedExtensions { get; }

        /// <summary>
        /// Named parameters passed along to the transformation.
        /// </summary>
        ITransformationParameters Parameters { get; }
    }
}
