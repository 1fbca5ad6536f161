using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using Landalia.Logging;
using Landalia.MachineConfig.Catalogs.Machines;

namespace Landalia.MachineConfig
{
    /// <summary>
    /// Supplies icons only. It reports no images or product information, and its icon lookups
    /// ignore the identifier.
    /// </summary>
    internal class DefaultRobotInformationProvider : IProductInformationProvider
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<DefaultRobotInformationProvider>();
        private readonly string machineDirectory;

        public DefaultRobotInformationProvider(string machineDirectory)
        {
            // The directory need not exist. A missing directory only makes the icon lookup fall
            // back to the built-in icons.
            if (string.IsNullOrWhiteSpace(machineDirectory))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "machineDirectory");
            }

            this.machineDirectory = machineDirectory;
        }

        /// <inheritdoc />
        public bool HasImage(string identifier)
        {
            return false;
        }

        /// <inheritdoc />
        public byte[] GetImage(string identifier, out string format)
        {
            // HasImage always returns false here, so every call to this method throws.
            throw new InvalidOperationException("Product does not contain image");
        }

        /// <inheritdoc />
        public bool HasIcon(string identifier)
        {
            return HasIcon(identifier, MachineClass.Unknown);
        }

        /// <inheritdoc />
        public bool HasIcon(string identifier, MachineClass machineClass)
        {
            // Always true, whatever the identifier or machine class.
            return true;
        }

        /// <inheritdoc />
        public Stream GetIcon(string identifier)
        {
            return GetIcon(identifier, MachineClass.Unknown);
        }

        /// <inheritdoc />
        public Stream GetIcon(string identifier, MachineClass machineClass)
        {
            if (HasIcon(identifier, machineClass))
            {
                // Is case to some specific machines need individual machine icons -> if not, generic machine icons should be used
                return GetIconFromDirectory(machineDirectory) ?? GetIconFromAssembly(machineClass);
            }

            return GetEmbeddedResource(GetType().Assembly, "Resources.DefaultMachine.ico");
        }

        /// <inheritdoc />
        public bool HasProductInformation(string identifier)
        {
            return false;
        }

        /// <inheritdoc />
        public IEnumerable<ProductInformation> GetProductInformation(string identifier)
        {
            throw new NotSupportedException("Operation not supported.");
        }

        /// <summary>
        /// Gets an embedded resource from a specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to use.</param>
        /// <param name="resourceName">The resource name to retrieve.</param>
        /// <returns>The stream of the resource.</returns>
        /// <exception cref="MissingManifestResourceException">Resource does not exist.</exception>
        private static Stream GetEmbeddedResource(System.Reflection.Assembly assembly, string resourceName)
        {
            // The resource is matched by suffix so the namespace prefix of the manifest name need
            // not be known, and the first name ending this way wins. A missing resource throws
            // instead of returning null.
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(resourceName));

            if (resource != null)
            {
                return assembly.GetManifestResourceStream(resource);
            }
            else
            {
                throw new MissingManifestResourceException(resourceName);
            }
        }

        /// <summary>
        /// Gets the machine icon of the robot registered in the <paramref name="searchPath" />.
        /// If there is more than one icon, an icon with the file name machine.ico is preferred. If this does not exist, the first entry is used.
        /// </summary>
        /// <returns>The icon of the configured robot or <c>null</c> if no icon is available.</returns>
        private static Stream GetIconFromDirectory(string searchPath)
        {
            // All subdirectories are searched. A single icon is used whatever its name. With
            // several, machine.ico in any casing wins, otherwise the first file listed. The result
            // is null when the directory is missing or holds no icon, which lets GetIcon fall back
            // to the built-in icons.
            DirectoryInfo di = new DirectoryInfo(searchPath);
            if (di.Exists)
            {
                var icons = di.GetFiles("*.ico", SearchOption.AllDirectories).ToList();
                var iconFile = icons.FirstOrDefault();
                if (icons.Count > 1) // there are more than one ico-file in directory search pattern
                {
                    var preferredFile = icons.FirstOrDefault(file => file.Name.Equals("machine.ico", StringComparison.InvariantCultureIgnoreCase));
                    if (preferredFile != null)
                    {
                        Logger.Debug("Read icon with file name machine.ico from directory {0}", searchPath);
                        iconFile = preferredFile;
                    }
                }

                // The caller receives an open file stream and must dispose it.
                return iconFile?.OpenRead();
            }

            return null;
        }

        /// <summary>
        /// Returns an icon that matches the <paramref name="machineClass"/> from built-in assets.
        /// </summary>
        /// <param name="machineClass">The machine class to select an icon for.</param>
        /// <returns>The stream of the icon that belongs to the machine class or a generic icon if the class is unknown.</returns>
        private Stream GetIconFromAssembly(MachineClass machineClass)
        {
            var thisAssembly = GetType().Assembly;
            // Portal machines use the KRxxL icon, while Unknown and any other class get the
            // generic default icon. Each name must exist as an embedded resource, or the lookup
            // throws.
            if (machineClass == MachineClass.Delta)
            {
                return GetEmbeddedResource(thisAssembly, "Resources.Delta.ico");
            }
            else if (machineClass == MachineClass.Scara)
            {
                return GetEmbeddedResource(thisAssembly, "Resources.Scara.ico");
            }
            else if (machineClass == MachineClass.Portal)
            {
                return GetEmbeddedResource(thisAssembly, "Resources.KRxxL.ico");
            }
            else if (machineClass == MachineClass.Robot)
            {
                return GetEmbeddedResource(thisAssembly, "Resources.Machine.ico");
            }

            return GetEmbeddedResource(thisAssembly, "Resources.DefaultMachine.ico");
        }
    }
}
