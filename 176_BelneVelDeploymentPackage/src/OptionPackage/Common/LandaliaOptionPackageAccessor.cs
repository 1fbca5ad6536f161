/*
 * Collects the target file paths that a kop package's file manipulations apply to for a given
 * controller platform. The kop file is read as a zip archive, and each entry whose name ends in
 * "acz" is extracted beside it and opened as a solution in an object store. The file manipulations
 * in that solution are filtered by controller version and type, and their target files are
 * gathered. The temporary files are then removed, and the combined list is returned without
 * duplicates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.PlatformList;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using Syritia.Internal.ObjectStore.Model;
using PlatformDescription = BelneVel.AtomsServices.Interfaces.PlatformList.PlatformDescription;

namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    /// <summary>
    /// Class to access a .kop file using the api.
    /// </summary>
    public class LandaliaOptionPackageAccessor
    {
        /// <summary>
        /// Gets the file manipulation targets.
        /// </summary>
        /// <param name="kopPath">The kop path.</param>
        /// <param name="platformDescription">The platform description.</param>
        /// <returns></returns>
        public IList<string> FileManipulationTargets(string kopPath, PlatformDescription platformDescription = new PlatformDescription())
        {
            // One matcher serves every extracted entry.
            DependencyFileInformationMatcher matcher = new DependencyFileInformationMatcher();
            List<string> fileList = new List<string>();

            // One object store serves every entry, so each solution must be closed before the next
            // entry is opened.
            using (ObjectStore os = new ObjectStore(null))
            {

                using (ZipFile zipFile = new ZipFile(kopPath))
                {
                    //extract the zip into a working directory
                    IEnumerable <ZipEntry > targetFileList = zipFile.Entries.Where(zE => zE.FileName.ToLowerInvariant().EndsWith("acz"));
                    // Entry names are lowercased before the suffix test, so "X.ACZ" matches too.
                    foreach (ZipEntry zipEntry in targetFileList)
                    {
                        // The entry is written next to the kop file under its bare name; an
                        // existing file there is truncated, overwritten and deleted
                        // afterwards.
                        string solutionPath = Path.Combine(Path.GetDirectoryName(kopPath), Path.GetFileName(zipEntry.FileName));

                        using (FileStream fs = new FileStream(solutionPath, FileMode.Create))
                        {
                            zipEntry.Extract(fs);
                        }

                        os.Solution.Open(solutionPath);
                        var fms = os.GetDomainObject<IOptionDescription>().GetAllFileChangesManipulations<BelneVel.AtomsServices.Interfaces.FileManipulation.FileManipulation>();

                        fms.ForEach(fm =>
                        {
                            // Each dependency info gets its reference's target path before the
                            // matcher filters the manipulations.
                            fm.DependencyFileInfo.TargetFilePath = fm.ReferenceClass.TargetFile;
                        });

                        // Only manipulations matching the platform's controller version and type
                        // are kept; the default platform description supplies default values for
                        // both.
                        var filteredList = matcher.GetMatchingDependencyFileInformations(fms, platformDescription.ControllerVersion, platformDescription.ControllerType);

                        fileList.AddRange(filteredList.Select(f => f.ReferenceClass.TargetFile));

                        //reset the object store
                        var workspace = os.Solution.ConnectionString;

                        // The workspace path is read while the solution is still open, and it is
                        // deleted only after Close.
                        os.Solution.Close();
                        File.Delete(solutionPath);
                        FileExtended.DeleteIfExisting(workspace);
                    }

                }
            }
            // Duplicates are dropped with exact, case-sensitive matching, keeping first-seen
            // order: ["a","b","a"] becomes ["a","b"].
            fileList = fileList.GroupBy(targetFile => targetFile).Select(x => x.First()).ToList();
            return fileList;
        }
    }
}
