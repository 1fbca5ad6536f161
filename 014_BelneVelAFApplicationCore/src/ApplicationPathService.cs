namespace BelneVel.AFApplicationCore
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using Syritia.Components;

    /// <summary>
    /// The application paths configured for this installation, read from the program's configuration before
    /// the component framework runs: every appSettings entry whose key ends with "Path" (e.g.
    /// "ApplicationDataPath"). Environment variables are expanded; relative paths count from the startup folder.
    /// </summary>
    public class ApplicationPathService : ISyritiaApplicationPathService
    {
        private readonly Dictionary<string, string> paths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public event EventHandler<PathChangedEventArgs> PathChanged;

        public static ApplicationPathService Create(Configuration configuration)
        {
            var service = new ApplicationPathService();
            foreach (KeyValueConfigurationElement setting in configuration.AppSettings.Settings)
            {
                if (setting.Key.EndsWith("Path", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(setting.Value))
                {
                    service.paths[setting.Key] = Path.GetFullPath(Path.Combine(ApplicationPaths.StartupPath, Environment.ExpandEnvironmentVariables(setting.Value)));
                }
            }

            return service;
        }

        public bool ContainsPath(string identifier)
        {
            return this.paths.ContainsKey(identifier);
        }

        public string GetPath(string identifier)
        {
            return this.GetPath(identifier, null);
        }

        public string GetPath(string identifier, string defaultPath)
        {
            return this.paths.TryGetValue(identifier, out string path) ? path : defaultPath;
        }

        public void SetPath(string identifier, string path)
        {
            this.paths[identifier] = path;
            this.PathChanged?.Invoke(this, new PathChangedEventArgs(identifier, path));
        }
    }
}
