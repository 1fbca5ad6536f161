using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    /// <summary>
    /// Holds the device description packages the wizard is about to install: the devices they bring
    /// and replace, the files they miss, and the DTM class ids that must be added to the catalog.
    /// </summary>
    internal class DeviceDescriptionPackagesManager
    {
        private readonly IDeviceDescriptionImportFilter owner;
        private readonly List<DeviceDescriptionPackage> packages = new List<DeviceDescriptionPackage>();

        /// <summary>
        /// Creates the manager of the packages of one wizard.
        /// </summary>
        public DeviceDescriptionPackagesManager(IDeviceDescriptionImportFilter owner)
        {
            this.owner = owner;
            this.DevicesToInstall = new List<Device>();
            this.DevicesToUninstall = new List<Device>();
            this.MissingFiles = new List<ReferencedFile>();
        }

        /// <summary>
        /// The devices of the selected files.
        /// </summary>
        public List<Device> DevicesToInstall { get; private set; }

        /// <summary>
        /// The installed devices that the selected files replace.
        /// </summary>
        public List<Device> DevicesToUninstall { get; private set; }

        /// <summary>
        /// The files the selected descriptions reference but that are not there.
        /// </summary>
        public List<ReferencedFile> MissingFiles { get; private set; }

        /// <summary>
        /// Takes the one file <paramref name="fullFileName"/> as the only package to install.
        /// Returns its configured description, or null when no configured provider opens the
        /// file or its description names no DTM class id.
        /// </summary>
        public Configuration.DeviceDescription CreateSinglePackageToInstall(string fullFileName, IEnumerable<Configuration.DeviceDescription> descriptions)
        {
            this.Clear();
            foreach (Configuration.DeviceDescription description in descriptions ?? Enumerable.Empty<Configuration.DeviceDescription>())
            {
                IDeviceDescriptionProvider provider = CreateProvider(description);
                if (provider == null || !provider.CanOpen(fullFileName))
                {
                    continue;
                }

                if (description.ClassIds == null || description.ClassIds.Length == 0)
                {
                    return null;
                }

                this.Add(new DeviceDescriptionPackage(this.owner, provider, description, fullFileName));
                return description;
            }

            return null;
        }

        /// <summary>
        /// Reads the selected files of <paramref name="folder"/> into packages (each by the
        /// provider the configuration has for it) and collects their devices and missing files.
        /// </summary>
        public void ProcessDeviceDescriptionFiles(string folder, IList<string> fileNames, IProgressReporter reporter)
        {
            this.Clear();
            if (fileNames == null)
            {
                return;
            }

            for (int i = 0; i < fileNames.Count; i++)
            {
                if (reporter != null && reporter.Canceled)
                {
                    return;
                }

                string file = Path.Combine(folder ?? string.Empty, fileNames[i]);
                reporter?.Progress(100.0 * i / fileNames.Count, fileNames[i]);
                IDeviceDescriptionProvider provider = this.owner.Configuration.GetProvider(file);
                if (provider == null)
                {
                    continue;
                }

                Configuration.DeviceDescription description = this.owner.Configuration.GetDescription(provider.GetType());
                this.owner.DeviceDescription = description;
                this.Add(new DeviceDescriptionPackage(this.owner, provider, description, file));
            }

            reporter?.Progress(100.0, null);
        }

        /// <summary>
        /// Installs every package (the files it replaces are removed first).
        /// </summary>
        public void InstallPackages()
        {
            foreach (DeviceDescriptionPackage package in this.packages)
            {
                package.Install();
            }
        }

        /// <summary>
        /// The DTM class ids of the packages' descriptions, each once.
        /// </summary>
        public IEnumerable<Guid> GetDevicesClassIds()
        {
            return this.packages.Where(p => p.Description?.ClassIds != null)
                .SelectMany(p => p.Description.ClassIds)
                .Distinct()
                .ToList();
        }

        private static IDeviceDescriptionProvider CreateProvider(Configuration.DeviceDescription description)
        {
            Type type = description?.Provider == null ? null : Type.GetType(description.Provider);
            return type?.GetConstructor(Type.EmptyTypes)?.Invoke(null) as IDeviceDescriptionProvider;
        }

        private void Clear()
        {
            this.packages.Clear();
            this.DevicesToInstall.Clear();
            this.DevicesToUninstall.Clear();
            this.MissingFiles.Clear();
        }

        private void Add(DeviceDescriptionPackage package)
        {
            this.packages.Add(package);
            this.DevicesToInstall.AddRange(package.GetDevices());
            foreach (Device device in package.GetDevicesToUninstall())
            {
                if (!this.DevicesToUninstall.Any(d => d.Matches(device)))
                {
                    this.DevicesToUninstall.Add(device);
                }
            }

            this.MissingFiles.AddRange(package.GetMissingFiles());
        }
    }
}
