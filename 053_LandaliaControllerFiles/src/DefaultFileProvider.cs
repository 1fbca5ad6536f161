/*
 * Routes file and directory lookups to one of two providers chosen by controller type: types
 * recognised as VSS go to the VSS provider, and all others go to the KSS provider. Each public
 * method validates its arguments first, throwing before any provider is touched, then forwards
 * path and version unchanged. The string and Version overloads differ only in how the version is
 * checked: strings must not be null or whitespace, while Version objects must not be null.
 */
using System;

namespace Landalia.ControllerFiles
{
    internal class DefaultFileProvider
        : IDefaultFileProvider
    {
        /// <summary>
        /// Answers every lookup whose controller type fails IsVssController.
        /// </summary>
        private readonly IControllerFileProvider kssFileProvider;

        /// <summary>
        /// Answers lookups whose controller type passes IsVssController.
        /// </summary>
        private readonly IControllerFileProvider vssFileProvider;

        public DefaultFileProvider(
            IControllerFileProvider kssFileProvider,
            IControllerFileProvider vssFileProvider)
        {
            this.kssFileProvider = kssFileProvider ?? throw new ArgumentNullException(nameof(kssFileProvider));
            this.vssFileProvider = vssFileProvider ?? throw new ArgumentNullException(nameof(vssFileProvider));
        }

        /// <summary>
        /// The version string is not parsed here; it is handed as text to the chosen provider.
        /// </summary>
        public IControllerDirectory GetDirectory(string path, string controllerType, string controllerVersion)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (string.IsNullOrWhiteSpace(controllerType))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(controllerType));
            }

            if (string.IsNullOrWhiteSpace(controllerVersion))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(controllerVersion));
            }

            // A null result from the provider is passed straight back to the caller.
            if (!IsVssController(controllerType))
            {
                return kssFileProvider.GetDirectory(path, controllerVersion);
            }

            return vssFileProvider.GetDirectory(path, controllerVersion);
        }

        /// <summary>
        /// In the Version object variant, only null is rejected, and the object is forwarded as is.
        /// </summary>
        public IControllerDirectory GetDirectory(string path, string controllerType, Version controllerVersion)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (string.IsNullOrWhiteSpace(controllerType))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(controllerType));
            }

            if (controllerVersion == null)
            {
                throw new ArgumentNullException(nameof(controllerVersion));
            }

            if (!IsVssController(controllerType))
            {
                return kssFileProvider.GetDirectory(path, controllerVersion);
            }

            return vssFileProvider.GetDirectory(path, controllerVersion);
        }

        /// <summary>
        /// Mirrors the string-version GetDirectory, with the same checks and the same routing, and
        /// returns the result exactly as the provider gives it.
        /// </summary>
        public IControllerFile GetFile(string path, string controllerType, string controllerVersion)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (string.IsNullOrWhiteSpace(controllerType))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(controllerType));
            }

            if (string.IsNullOrWhiteSpace(controllerVersion))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(controllerVersion));
            }

            if (!IsVssController(controllerType))
            {
                return kssFileProvider.GetFile(path, controllerVersion);
            }

            return vssFileProvider.GetFile(path, controllerVersion);
        }

        public IControllerFile GetFile(string path, string controllerType, Version controllerVersion)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            if (string.IsNullOrWhiteSpace(controllerType))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(controllerType));
            }

            if (controllerVersion == null)
            {
                throw new ArgumentNullException(nameof(controllerVersion));
            }

            if (!IsVssController(controllerType))
            {
                return kssFileProvider.GetFile(path, controllerVersion);
            }

            return vssFileProvider.GetFile(path, controllerVersion);
        }

        /// <summary>
        /// True for VSS, VKRC4 and any other type starting with V, ignoring case; for example,
        /// "vkrc4" routes to the VSS provider and "KRC4" to the KSS provider. An empty string
        /// cannot reach here, because callers reject whitespace.
        /// </summary>
        private static bool IsVssController(string controllerType) =>
            controllerType.Equals("VSS", StringComparison.OrdinalIgnoreCase)
            || controllerType.Equals("VKRC4", StringComparison.OrdinalIgnoreCase)
            || controllerType.StartsWith("V", StringComparison.OrdinalIgnoreCase);
    }
}
