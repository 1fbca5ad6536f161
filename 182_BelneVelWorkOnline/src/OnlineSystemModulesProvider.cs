using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.IO;
using BelneVel.Krl2;
using BelneVel.OnlineServicesFacade;
using System.Linq;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Parsing;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline
{
    public class OnlineSystemModulesProvider : BelneVel.Krl2.Interfaces.ISystemModulesProvider
    {
        private readonly BelneVel.Krl2.Interfaces.ISystemModulesProvider defaultSystemModulesProvider;
        private readonly FullDeviceInfo deviceInfo;
        private readonly Func<DeviceInfo, ICredentialProvider, IFileHandlingFacade> fileHandlingFactory;
        private readonly ISystemModulesCache systemModulesCache;
        private readonly Version minDownloadVersion;

        /// <summary>
        /// Creates a new instance of the OnlineSystemModulesProvider type.
        /// This method uses the default values for cache path, fallback provider, etc.
        /// </summary>
        /// <param name="deviceInfo">current device info</param>
        public OnlineSystemModulesProvider(FullDeviceInfo deviceInfo)
            : this(deviceInfo, 
            new DirectorySystemModulesCache(Path.Combine(Syritia.Components.ApplicationPaths.ApplicationDataPath, "SystemModules")),
            new DefaultSystemModulesProvider(),
            (di, cp) => new FileHandlingFacade(di, cp, TimeSpan.FromSeconds(2)))
        {
        }

        /// <summary>
        /// Creates a new instance of the OnlineSystemModulesProvider type.
        /// </summary>
        /// <param name="deviceInfo">current device info</param>
        /// <param name="systemModulesCache">the directory to cache the system modules in</param>
        /// <param name="defaultSystemModulesProvider">the default system modules provider</param>
        /// <param name="fileHandlingFactory">an abstract factory that allows the creation of a new file handling facade</param>
        public OnlineSystemModulesProvider(FullDeviceInfo deviceInfo, ISystemModulesCache systemModulesCache, BelneVel.Krl2.Interfaces.ISystemModulesProvider defaultSystemModulesProvider, Func<DeviceInfo, ICredentialProvider, IFileHandlingFacade> fileHandlingFactory)
        {
            this.deviceInfo = deviceInfo;
            this.systemModulesCache = systemModulesCache;
            this.defaultSystemModulesProvider = defaultSystemModulesProvider;
            this.fileHandlingFactory = fileHandlingFactory;
            // Below this controller version the modules are never downloaded, and the defaults are
            // used instead.
            this.minDownloadVersion = new Version(8, 3, 15, 0);
        }

        /// <summary>
        /// Gets the system modules.
        /// </summary>
        public virtual IEnumerable<SystemModule> GetSystemModules()
        {
            // The cache lookup comes first, even for versions below the download minimum, so
            // cached entries always win over defaults.
            string controllerType = this.GetControllerType();
            Version controllerVersion = this.GetVersion();
            IList<SystemModule> systemModules;
            // A null type or version is passed to the cache unchanged. Whether that hits depends
            // on the cache implementation.
            if (this.TryGetModulesFromCache(controllerType, controllerVersion, out systemModules))
                return systemModules;

            // the minimum version to download $operate from online is 8.3.15
            if (controllerVersion == null || controllerVersion < this.minDownloadVersion)
                return this.defaultSystemModulesProvider.GetSystemModules();

            //download modules from online
            if (this.TryGetModulesFromOnline(out systemModules))
            {
                // Only successful downloads are cached. A failed or skipped download is retried on
                // the next call.
                this.AddModulesToCache(controllerType, controllerVersion, systemModules);
                return systemModules;
            }

            //fallback system modules provider
            return this.defaultSystemModulesProvider.GetSystemModules();
        }

        /// <summary>
        /// This class never raises the event itself. It is raised only through
        /// RaiseSystemModulesChanged.
        /// </summary>
        public event EventHandler SystemModulesChanged;
        
        /// <summary>
        /// Gets the address of the robot controller.
        /// </summary>
        /// <returns>The address of the robot controller.</returns>
        protected virtual string GetControllerAddress()
        {
            if (this.deviceInfo == null)
                return null;
            return this.deviceInfo.BaseAddress;
        }

        /// <summary>
        /// Gets the type of the robot controller.
        /// </summary>
        /// <returns>The type of the robot controller.</returns>
        protected virtual string GetControllerType()
        {
            if (this.deviceInfo != null)
                return this.deviceInfo.Type;
            return null;
        }

        /// <summary>
        /// Gets the version of the robot controller.
        /// </summary>
        /// <returns>The version of the robot controller.</returns>
        protected virtual string GetControllerVersion()
        {
            if (this.deviceInfo != null)
                return this.deviceInfo.FirmwareVersion;
            return null;
        }

        /// <summary>
        /// Gets the device info of the current robot controller.
        /// </summary>
        /// <returns>The device info of the current robot controller.</returns>
        protected virtual FullDeviceInfo GetCurrentDeviceInfo()
        {
            return this.deviceInfo;
        }

        /// <summary>
        /// Raise the <see cref="SystemModulesChanged"/> event.
        /// </summary>
        protected virtual void RaiseSystemModulesChanged()
        {
            // The handler is copied first, so an unsubscribe between the check and the call cannot
            // cause a null invocation.
            var handler = this.SystemModulesChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Converts a source file to a dat file.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        /// <param name="name">The name of the file to write.</param>
        private static byte[] ConvertToDatFile(Stream stream, string name)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The true flag is passed through to ConvertSrcToDat unchanged. The result is
                // buffered, so the returned bytes outlive the download stream.
                stream.ConvertSrcToDat(memoryStream, name, true);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Adds the modules to cache.
        /// </summary>
        /// <param name="controllerType">Type of the controller.</param>
        /// <param name="controllerVersion">The controller version.</param>
        /// <param name="modules">The modules.</param>
        private void AddModulesToCache(string controllerType, Version controllerVersion, IEnumerable<SystemModule> modules)
        {
            this.systemModulesCache.AddModules(controllerType, controllerVersion, modules);
        }

        /// <summary>
        /// Gets the system software version of the controller.
        /// </summary>
        /// <returns>The system software version.</returns>
        private Version GetVersion()
        {
            return ParseVersion(this.GetControllerVersion());
        }

        /// <summary>
        /// Tries the get the modules from cache.
        /// </summary>
        /// <param name="controllerType">Type of the controller.</param>
        /// <param name="controllerVersion">The controller version.</param>
        /// <param name="modules">The modules.</param>
        /// <returns>True if successful; otherwise false.</returns>
        private bool TryGetModulesFromCache(string controllerType, Version controllerVersion, out IList<SystemModule> modules)
        {
            modules = null;

            if (this.systemModulesCache == null)
            {
                return false;
            }
            
            // A version the cache reports as present but that returns null counts as a miss and
            // falls through to the download.
            if (this.systemModulesCache.HasSystemModulesVersion(controllerType, controllerVersion))
            {
                modules = this.systemModulesCache.GetSystemModules(controllerType, controllerVersion);
                return modules != null;
            }

            return false;
        }

        /// <summary>
        /// Tries the get the modules from the robot controller.
        /// </summary>
        /// <param name="modules">The modules.</param>
        /// <returns>True if successful; otherwise false.</returns>
        private bool TryGetModulesFromOnline(out IList<SystemModule> modules)
        {
            modules = null;

            try
            {
                string address = this.GetControllerAddress();
                if (string.IsNullOrEmpty(address))
                {
                    return false;
                }

                // A minimal DeviceInfo holding only the address is built when no full device info
                // is available.
                var deviceInfo = this.GetCurrentDeviceInfo() ?? new DeviceInfo { BaseAddress = address };
                // The null argument means no credential provider is passed. The default factory
                // gives each request a two-second timeout.
                using (var handler = this.fileHandlingFactory(deviceInfo, null))
                {
                    // All three modules must download and convert. A failure in any of them falls
                    // to the catch, and partial results are never returned.
                    modules = new List<SystemModule>(3);

                    //$OPERATE
                    using (var stream = handler.DownloadSystemStream("KRC:\\$operate.src"))
                    {
                        var data = ConvertToDatFile(stream, "$OPERATE");
                        // The lambda captures a byte array, so every call creates a fresh readable
                        // stream over the same data.
                        modules.Add(new SystemModule("$OPERATE.DAT", () => new MemoryStream(data)));
                    }

                    //$OPERATE_2
                    using (var stream = handler.DownloadSystemStream("KRC:\\$operate_2.src"))
                    {
                        var data = ConvertToDatFile(stream, "$OPERATE_2");
                        modules.Add(new SystemModule("$OPERATE_2.DAT", () => new MemoryStream(data)));
                    }

                    //$OPERATE_R1
                    using (var stream = handler.DownloadSystemStream("KRC:\\R1\\$operate.src"))
                    {
                        var data = ConvertToDatFile(stream, "$OPERATE_R1");
                        modules.Add(new SystemModule("$OPERATE_R1.DAT", () => new MemoryStream(data)));
                    }
                }

                return true;
            }
            catch (Exception)
            {
            }

            // Every exception, including a timeout or a conversion error, is swallowed and
            // reported only as false, which sends the caller to the fallback.
            return false;
        }

        /// <summary>
        /// Parses a version string.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>A version or null.</returns>
        public static Version ParseVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return null;
            }

            try
            {
                // Leading and trailing 'V' or 'v' are removed. For example, "V8.3.15" gives
                // 8.3.15. Any other prefix or suffix makes the parse fail and return null.
                return new Version(version.Trim('V', 'v'));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
