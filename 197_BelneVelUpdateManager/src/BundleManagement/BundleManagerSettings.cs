/*
 * Supplies the bundle manager's configuration section and the resource folder inside the bundle
 * path. On every read it asks the configuration service for the section. If the section is absent,
 * defaults are built, the bundle directory is created and the new section is written back before
 * it is returned. ResourcePath reads Configuration again, so it follows the same
 * read-or-initialize path.
 */
using System;
using System.IO;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.BundleManagement
{
    [UsedImplicitly]
    internal class BundleManagerSettings : IBundleManagerSettings
    {
        private const string ResourcesMainFolder = "Resources";
        private readonly IDirectory directory;
        private readonly ISyritiaApplicationPathService pathService;
        private readonly ISyritiaConfigurationService service;

        public BundleManagerSettings([NotNull] ISyritiaConfigurationService service,
                                     [NotNull] ISyritiaApplicationPathService pathService,
                                     [NotNull] IDirectory directory)
        {
            this.service = service ?? throw new ArgumentNullException(nameof(service));
            this.pathService = pathService ?? throw new ArgumentNullException(nameof(pathService));
            this.directory = directory ?? throw new ArgumentNullException(nameof(directory));
        }

        /// <summary>
        /// Not cached, so each access reads configuration again. A stored value that is not a
        /// BundleManagerConfigurationSection becomes null through the as cast and is replaced by
        /// fresh defaults.
        /// </summary>
        public BundleManagerConfigurationSection Configuration => ReadOrInitializeConfiguration();

        /// <summary>
        /// For example, a BundlePath of C:\Bundles gives C:\Bundles\Resources.
        /// </summary>
        public string ResourcePath => Path.Combine(Configuration.BundlePath, ResourcesMainFolder);

        private BundleManagerConfigurationSection InitialConfiguration()
        {
            var setting = new BundleManagerConfigurationSection();
            // The inner call builds UserData joined with UpdateBundles, which is passed as the
            // second argument when looking up the UpdateBundles path.
            string defaultBundlePath = pathService.GetPath("UpdateBundles", Path.Combine(pathService.GetPath("UserData"), "UpdateBundles"));

            setting.PackagePath = string.Empty;
            setting.BundlePath = defaultBundlePath;

            // The folder is created before the section is saved, so the stored BundlePath refers
            // to a directory that exists.
            directory.CreateDirectory(defaultBundlePath);
            service.WriteConfiguration(BundleManagerConfigurationSection.SectionName, setting);
            return setting;
        }

        private BundleManagerConfigurationSection ReadOrInitializeConfiguration()
        {
            var configuration =
                service.ReadConfiguration(BundleManagerConfigurationSection.SectionName) as BundleManagerConfigurationSection;
            return configuration ?? InitialConfiguration();
        }
    }
}
