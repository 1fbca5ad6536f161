using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.Logging;
using Syritia.Components;

namespace BelneVel.DeploymentPackage.Recovery
{
    /// <summary>
    /// Finds the option packages (.kop files) installed by earlier program versions and copies
    /// them into one folder, from where the user can install them again. Each earlier version
    /// keeps its data in a subfolder of the program's data folder named after the version
    /// (e.g. "7.0"); every version lower than the current one counts. A package is found as
    /// &lt;name&gt;.kop, its version is the name of the folder holding it when that is a version
    /// (…\&lt;name&gt;\&lt;version&gt;\&lt;name&gt;.kop), and its icon is an .ico or .png file beside it.
    /// </summary>
    public class PreviouslyInstalledOptionPackageRecovery : IPreviouslyInstalledOptionPackageRecovery
    {
        private const string PackageExtension = ".kop";

        private readonly string applicationDataFolder;

        private readonly Version currentVersion;

        private readonly string recoveredOptionsFolder;

        private readonly MessageLogger logger;

        private readonly IProgress progress;

        public PreviouslyInstalledOptionPackageRecovery(string applicationDataFolder, string currentVersion, string recoveredOptionsFolder, MessageLogger logger, IProgress progress)
        {
            this.applicationDataFolder = applicationDataFolder ?? throw new ArgumentNullException(nameof(applicationDataFolder));
            this.currentVersion = Version.Parse(currentVersion);
            this.recoveredOptionsFolder = recoveredOptionsFolder ?? throw new ArgumentNullException(nameof(recoveredOptionsFolder));
            this.logger = logger;
            this.progress = progress;
        }

        /// <inheritdoc />
        public bool HasPreviouslyInstalledOptionPackageToRecover()
        {
            return this.FindPackages().Any(package => !File.Exists(this.GetTargetPath(package.Item2)));
        }

        /// <inheritdoc />
        public ICollection<RecoveredOptionPackage> RecoverPreviouslyInstalledOptionPackages()
        {
            var packages = this.FindPackages().Where(package => !File.Exists(this.GetTargetPath(package.Item2))).ToList();
            var recovered = new List<RecoveredOptionPackage>();
            this.progress?.Begin(this.recoveredOptionsFolder, packages.Count);
            try
            {
                Directory.CreateDirectory(this.recoveredOptionsFolder);
                for (int index = 0; index < packages.Count; index++)
                {
                    var workVisualVersion = packages[index].Item1;
                    var packagePath = packages[index].Item2;
                    this.progress?.Progress(index, Path.GetFileName(packagePath));
                    var targetPath = this.GetTargetPath(packagePath);
                    if (File.Exists(targetPath))
                    {
                        // the same package of two earlier versions is copied once
                        continue;
                    }

                    try
                    {
                        File.Copy(packagePath, targetPath);
                    }
                    catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                    {
                        this.logger?.AddError("ErrorRecoverOptionPackage", Path.GetFileName(packagePath), exception.Message);
                        continue;
                    }

                    var folder = Path.GetDirectoryName(packagePath);
                    recovered.Add(new RecoveredOptionPackage
                    {
                        OptionName = Path.GetFileNameWithoutExtension(packagePath),
                        WorkVisualVersion = workVisualVersion,
                        OptionVersion = Version.TryParse(Path.GetFileName(folder), out var optionVersion) ? optionVersion : null,
                        IconPath = Directory.EnumerateFiles(folder, "*.ico").Concat(Directory.EnumerateFiles(folder, "*.png")).FirstOrDefault()
                    });
                }
            }
            finally
            {
                this.progress?.End();
            }

            return recovered;
        }

        private string GetTargetPath(string packagePath)
        {
            return Path.Combine(this.recoveredOptionsFolder, Path.GetFileName(packagePath));
        }

        /// <summary>
        /// The packages of the earlier versions, newest version first, each with its version.
        /// </summary>
        private IEnumerable<Tuple<Version, string>> FindPackages()
        {
            if (!Directory.Exists(this.applicationDataFolder))
            {
                yield break;
            }

            var earlierVersions = Directory.EnumerateDirectories(this.applicationDataFolder)
                .Select(folder => Version.TryParse(Path.GetFileName(folder), out var version) ? Tuple.Create(version, folder) : null)
                .Where(entry => entry != null && entry.Item1 < this.currentVersion)
                .OrderByDescending(entry => entry.Item1);

            foreach (var earlierVersion in earlierVersions)
            {
                foreach (var packagePath in Directory.EnumerateFiles(earlierVersion.Item2, "*" + PackageExtension, SearchOption.AllDirectories))
                {
                    yield return Tuple.Create(earlierVersion.Item1, packagePath);
                }
            }
        }
    }
}
