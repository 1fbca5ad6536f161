/*
 * Warns when a cell's catalogs include ones that its controllers' firmware has made obsolete, and
 * offers one removal solution per such catalog. Catalogs in the 8.2 set count as obsolete from
 * firmware 8.3, and a fixed list of external-kinematics and robot catalogs counts as obsolete from
 * 8.6. The 8.2 set is built once at construction from a fixed list plus the .afc files found in
 * the "8.2" folder of the default catalog directory. The check runs only when every controller has
 * a firmware version and all of them share one major.minor version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Properties;

namespace BelneVel.ProjectAnalysis.Analyzers
{
    using Atoms;
    using CoreUtil.ExtensionMethods;

    public class MultipleCatalogVersionsAnalyzer : AnalyzerBase<ICell>
    {

        /// <summary>
        /// Catalog names flagged once the cell's firmware is 8.6 or newer, on top of the 8.2 set.
        /// </summary>
        private static readonly List<string> CatalogsWhichBecameObsoleteWith86 = new List<string>
        {
            "LandaliaExternalKinematics230V",
            "LandaliaExternalKinematics380V",
            "LandaliaExternalKinematics400V",
            "LandaliaExternalKinematics440V",
            "LandaliaExternalKinematics480V",
            "LandaliaRobots230V",
            "LandaliaRobots380V",
            "LandaliaRobots400V",
            "LandaliaRobots440V",
            "LandaliaRobots480V"
        };

        /// <summary>
        /// Computed once at construction, so .afc files added to the 8.2 folder later are not seen
        /// by this instance.
        /// </summary>
        private readonly List<string> catalogs82;

        public MultipleCatalogVersionsAnalyzer(IObjectStore objectStore)
        {
            ObjectStore = objectStore;
            catalogs82 = Get82Catalogs(objectStore);
        }

        public IObjectStore ObjectStore { get; private set; }

        public override IEnumerable<AnalyzerResult> Analyze(ICell cell)
        {
            // A controller without firmware, or controllers on differing major.minor versions,
            // leaves no single version to compare against, so nothing is reported.
            if (cell.DeviceControllers.Any(c => string.IsNullOrEmpty(c.FirmwareVersion)) ||
                this.HasMixedControllers(cell, out Version usedVersion))
            {
                yield break;
            }

            List<string> wrongCatalogs = new List<string>();

            // The thresholds add up: at 8.6 or later both lists are checked, while from 8.3 up to
            // 8.6 only the 8.2 set is checked.
            if (usedVersion >= new Version(8, 3, 0, 0))
            {
                // Only catalogs actually loaded in the solution are listed.
                wrongCatalogs.AddRange(catalogs82.Where(c => this.ObjectStore.Solution.Catalogs.ContainsKey(c)));
            }
            if (usedVersion >= new Version(8, 6, 0, 0))
            {
                wrongCatalogs.AddRange(
                    CatalogsWhichBecameObsoleteWith86.Where(c => this.ObjectStore.Solution.Catalogs.ContainsKey(c)));
            }

            if (wrongCatalogs.Any())
            {
                yield return AnalyzerResult.Warning(
                    this,
                    "WrongCatalogVersions",
                    Resources.WrongCatalogsUsedMessage,

                    this.CreateSolution(wrongCatalogs));
            }
        }

        private Solution[] CreateSolution(List<string> wrongCatalogs)
        {
            // A removal reports success only when it is the sole wrong catalog; with two or more,
            // each removal returns false even after removing its catalog.
            bool solved = wrongCatalogs.Count == 1;
            List<Solution> solutions = new List<Solution>();
            foreach (string wrongCatalog in wrongCatalogs)
            {
                Solution solution = new Solution(string.Format(Resources.RemoveCatalogSolution, wrongCatalog),
                                             name =>
                                             {
                                                 // The catalog name travels as the solution's state;
                                                 // a name no longer present, e.g. one already
                                                 // removed, returns false without changing anything.
                                                 string catalogName = name as string;
                                                 if (catalogName == null || !this.ObjectStore.Solution.Catalogs.ContainsKey(catalogName))
                                                 {
                                                     return false;
                                                 }
                                                 ICatalog catalog = this.ObjectStore.Solution.Catalogs[catalogName];
                                                 this.ObjectStore.Solution.RemoveCatalog(catalog);

                                                 return solved;
                                             },
                                             wrongCatalog);

                solutions.Add(solution);
            }

            return solutions.ToArray();
        }

        private List<string> Get82Catalogs(IObjectStore objectStore)
        {
            List<string> result = new List<string>
                                   {
                                       "LandaliaExternalAxis",
                                       "LandaliaMisc",
                                       "LANDALIARobotsKRC4 Heavy Payload",
                                       "LANDALIARobotsKRC4 High Payload 2000 Series",
                                       "LANDALIARobotsKRC4 High Payload",
                                       "LANDALIARobotsKRC4 Low PayLoads",
                                       "LANDALIARobotsKRC4 Medium Payloads",
                                       "LANDALIARobotsKRC4",
                                       "LANDALIARobotsKRC4V8.1",
                                       "LANDALIASpecialRobots",
                                       "MGU_Motor-Gear-Unit",
                                       "Motor_als_Drive",
                                       "Motor_als_Kinematik"
                                   };

            // A missing "8.2" folder leaves just the fixed names.
            string path = Path.Combine(objectStore.Configuration.DefaultCatalogDirectory, "8.2");

            if (!Directory.Exists(path))
            {
                return result;
            }

            // File names without their extension are merged in, skipping names already in the
            // list.
            foreach (string catalog in Directory.GetFiles(path, "*.afc").Select(Path.GetFileNameWithoutExtension))
            {
                if (!result.Contains(catalog))
                {
                    result.Add(catalog);
                }
            }

            return result;
        }

        private bool HasMixedControllers(ICell cell, out Version usedVersion)
        {
            // Builds the distinct major.minor strings; e.g. "8.3.1" and "8.3.5" both give "8.3"
            // and count as one version, while "8.3" and "8.6" count as mixed. A malformed firmware
            // string makes new Version throw.
            List<string> versionstrings =
                cell.DeviceControllers.Select(x => new Version(x.FirmwareVersion))
                    .Distinct()
                    .Select(v => $"{v.Major}.{v.Minor}")
                    .Distinct()
                    .ToList();

            usedVersion = versionstrings.Count > 0
                              ? Version.Parse(versionstrings[0]).NormalizeVersion()
                              : new Version(0, 0, 0, 0);

            return versionstrings.Count() > 1;
        }
    }
}
