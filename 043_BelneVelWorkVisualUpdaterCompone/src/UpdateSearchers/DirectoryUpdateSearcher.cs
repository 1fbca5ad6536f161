/*
 * Finds updates in build output folders below a root path. It lists subdirectories whose names
 * match the product build pattern and walks them from newest to oldest version. It yields each one
 * newer than the base version that holds both the setup MSI and the PortableCreator executable;
 * the inherited PrepareNeededFiles then returns that directory path itself.
 */
using BelneVel.CoreUtil.Configuration;
using BelneVel.CoreUtil.IO;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace BelneVel.WorkVisualUpdaterComponent.UpdateSearchers
{
    internal class DirectoryUpdateSearcher : UpdateSearcherBase
    {
        private const string PortableCreatorExe = "PortableCreator.exe";
        private const string PortableCreatorExeOfficialLocation = @"Tools\PortableCreator\";

        private readonly string searchPath;

        public DirectoryUpdateSearcher(string rootPath, string firstDirectory, System.Version baseVersion, string productName)
           : base(productName, baseVersion)
        {
            searchPath = Path.Combine(rootPath, firstDirectory);
        }

        public string BuildPrefix { get; set; }

        public override IEnumerable<UpdateInfo> GetUpdateInfos(CancellationToken cancellationToken)
        {
            // With prefix "pink", product "Demo" and base version 8.0.x the pattern is
            // "pinkDemo_V8.0*"; a null BuildPrefix adds nothing.
            var searchPattern = BuildPrefix + ProductName + "_V" + ProductVersion + "*";

            // As this is an iterator, the listing and sort run on the first MoveNext; labels that
            // don't parse sort as null, after every real version.
            var directories = Directory.GetDirectories(searchPath, searchPattern, SearchOption.TopDirectoryOnly)
                                       .OrderByDescending(name => GetVersionFromBuildLabel(Path.GetFileName(name))).ToList();

            foreach (var directoryPath in directories)
            {
                if (cancellationToken.IsCancellationRequested) break;

                var buildLabel = Path.GetFileName(directoryPath);

                if (buildLabel == null) continue;

                var versionFromBuildLabel = GetVersionFromBuildLabel(buildLabel);
                if (versionFromBuildLabel == null) continue;

                // Because the list is sorted descending, the first label that is not newer than
                // the base version ends the search: every later one is older or equal.
                if (BaseVersion >= versionFromBuildLabel) break;

                // A directory is skipped unless it holds the setup MSI directly and the
                // PortableCreator executable either directly or under the Tools\PortableCreator
                // path.
                if (!Directory.EnumerateFiles(directoryPath, ProductMsiFileName, SearchOption.TopDirectoryOnly).Any()) continue;

                if (!Directory.EnumerateFiles(directoryPath, PortableCreatorExe, SearchOption.TopDirectoryOnly).Any()
                    && !Directory.EnumerateFiles(directoryPath, Path.Combine(PortableCreatorExeOfficialLocation, PortableCreatorExe), SearchOption.TopDirectoryOnly).Any())
                {
                    continue;
                }

                yield return new UpdateInfo(this, versionFromBuildLabel, buildLabel, directoryPath);
            }
        }
    }
}
