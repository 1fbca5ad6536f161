/*
 * Serves read-only configuration from a config file that is embedded as a manifest resource in
 * this assembly. GetBuildInConfiguration copies the resource to a temporary file, opens that file
 * through ConfigurationManager and then deletes it. The constructor wraps that call in a Lazy, so
 * the file is only loaded when ReadConfiguration first runs. For single-instance sections
 * ReadConfiguration returns one element's data, and for other sections it returns a typed array.
 * Every write and reset method, and the Sections property, throws NotSupportedException. The
 * constructor is private, so Instance is the only object.
 */
using System;
using System.Configuration;
using System.IO;


using Syritia.Components;
using Syritia.Internal;

namespace LanviTix.TechnologyManager.Ilf.Configuration
{
    class BuildInConfigManager : ISyritiaConfigurationService
    {
        private readonly Lazy<System.Configuration.Configuration> lazyConfig;

        private BuildInConfigManager()
        {
            // PublicationOnly lets concurrent first callers each run GetBuildInConfiguration, and
            // only the first result is kept; a thrown exception is not cached, so the next access
            // tries again.
            lazyConfig = new Lazy<System.Configuration.Configuration>(GetBuildInConfiguration, System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        #region ISyritiaConfigurationService Members
        public object ReadConfiguration(string sectionName)
        {
            // Query sections
            var sectionHandler = lazyConfig.Value.GetSection(sectionName) as ConfigurationSectionHandler;
            // A section that is missing, or that uses another handler type, gives null instead of
            // an exception.
            if (sectionHandler == null)
            {
                return null;
            }

            if (sectionHandler.IsSingleInstance)
            {
                // A single-instance section with zero elements, or with two or more, also gives
                // null.
                if (sectionHandler.Elements.Count != 1) return null;
                return sectionHandler.Elements[0].Data;
            }
            else
            {
                if (string.IsNullOrEmpty(sectionHandler.TypeName)) return null;
                // An unresolvable type name makes Type.GetType return null here rather than throw,
                // so the method returns null.
                var itemType = Type.GetType(sectionHandler.TypeName);
                if (itemType == null) return null;
                return sectionHandler.Elements.ToDataArray(itemType);
            }
        }

        public void WriteConfiguration(string sectionName, SyritiaComponentConfiguration configurationData)
        {
            throw new NotSupportedException();
        }

        public void WriteConfiguration(string sectionName, SyritiaComponentConfigurationListItem[] configurationData)
        {
            throw new NotSupportedException();
        }

        public void ResetUserSection(string sectionName)
        {
            throw new NotSupportedException();
        }

        public void ResetAllUserSections()
        {
            throw new NotSupportedException();
        }

        public ISyritiaConfigSectionList Sections
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        public static System.Configuration.Configuration GetBuildInConfiguration()
        {
            // The name is built from the current tick count, which keeps it apart from other
            // temporary config files.
            var tempFileName = Path.Combine(Path.GetTempPath(), $"{DateTime.Now.Ticks}.BuildInConfig.config");

            using (var stream = typeof(BuildInConfigManager).Assembly.GetManifestResourceStream(typeof(BuildInConfigManager), "BuildInConfig.config"))
            using (var outputStream = new FileStream(tempFileName, FileMode.Create))
            {
                // If the resource is not found, stream is null and the temporary file stays empty.
                stream?.CopyTo(outputStream);
            }

            var exeFileMap = new ExeConfigurationFileMap()
            {
                ExeConfigFilename = tempFileName
            };

            var config = ConfigurationManager.OpenMappedExeConfiguration(
                exeFileMap, ConfigurationUserLevel.None, true);

            // The temporary file is removed once the Configuration object has been opened from it.
            File.Delete(tempFileName);

            return config;
        }

        public static ISyritiaConfigurationService Instance { get; } = new BuildInConfigManager();
    }
}
