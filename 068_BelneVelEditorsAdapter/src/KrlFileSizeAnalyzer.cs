/*
 * A project analyzer that warns when a controller's KRC/R1 external-files folder exceeds a size
 * threshold. The threshold comes from the KrlFolderSizeThreshold app setting, "20 MB" when absent.
 * It is parsed to bytes once in the constructor and falls back to 20 MB when the text does not
 * match. Analysis builds an ArchiveFolderInfo tree and logs it. If the total is over the
 * threshold, folders are chosen for exclusion, largest first, until the remainder drops below the
 * threshold. These folders form the solution attached to a single warning, and applying it runs
 * the "KrlEditor.KrlModelIgnore" command on them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.AFApplicationCore;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Krl2;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.AtomsServices.Commands;
using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl2.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using JetBrains.Annotations;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter
{
    public class KrlFileSizeAnalyzer : IProjectAnalyzer<IDeviceController>
    {
        /// <summary>
        /// Each value is a byte multiplier. Byte is an alias so that "BYTE" parses to the same
        /// value as "B".
        /// </summary>
        private enum SizeUnits
        {
            B = 1,
            Byte = B,
            Kb = 1024,
            Mb = 1024 * 1024
        }

        private readonly string configuredThreshold;
        /// <summary>
        /// The pattern is unanchored, so the first run of digits is used, with an optional unit
        /// that ignores case. "15 MB" gives 15 × 1048576 = 15728640 bytes, and a bare "500" counts
        /// as bytes.
        /// </summary>
        private readonly Regex thresholdRegex = new Regex(@"(?<Size>\d+)\s*(?<Unit>B|BYTE|KB|MB)?", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private IOutputWindow traceLogger;

        [InjectionConstructor]
        public KrlFileSizeAnalyzer()
            : this(ConfigurationManager.AppSettings["KrlFolderSizeThreshold"] ?? "20 MB")
        {
        }

        /// <summary>
        /// GetThreshold may log, which creates the output window lazily during construction.
        /// </summary>
        internal KrlFileSizeAnalyzer([NotNull] string folderSizeThreshold)
        {
            configuredThreshold = folderSizeThreshold ?? throw new ArgumentNullException(nameof(folderSizeThreshold));
            FolderSizeThreshold = GetThreshold(configuredThreshold);
        }

        /// <summary>
        /// A controller without a KRC/R1 folder produces no results.
        /// </summary>
        public IEnumerable<AnalyzerResult> Analyze(IDeviceController objectToAnalyze)
        {
            var externalFilesRepository = objectToAnalyze.GetExternalFilesRepository();
            var r1Folder = externalFilesRepository.GetFolder("KRC")
                                                  .GetFolder("R1");
            if (!r1Folder.Exists)
            {
                return Enumerable.Empty<AnalyzerResult>();
            }

            return AnalyzeFolder(objectToAnalyze, r1Folder);
        }

        public string Name => nameof(KrlFileSizeAnalyzer);

        public string Triggers { get; set; }

        private int FolderSizeThreshold { get; }

        private IOutputWindow TraceLogger => traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.EditorsAdapter"));

        /// <summary>
        /// The selection is greedy over subfolders sorted by descending size, and it stops as soon
        /// as the remainder is below the threshold. A protected subfolder is not excluded whole;
        /// its children are searched instead, and each folder yielded there is subtracted here as
        /// well. Example with a 20 MB threshold: a 30 MB root with an excludable 12 MB child yields
        /// that child, leaving 18 MB, and the search stops.
        /// </summary>
        internal IEnumerable<IArchiveFolderInfo> ComputeFoldersToExclude(IArchiveFolderInfo folderInfo, int remainingSize)
        {
            foreach (IArchiveFolderInfo subFolder in folderInfo.FolderInfos.OrderByDescending(x => x.Size))
            {
                if (remainingSize < FolderSizeThreshold)
                {
                    yield break;
                }

                if (CanBeExcluded(subFolder))
                {
                    remainingSize -= subFolder.Size;
                    yield return subFolder;
                }
                else
                {
                    foreach (IArchiveFolderInfo excludeFolder in ComputeFoldersToExclude(subFolder, remainingSize))
                    {
                        remainingSize -= excludeFolder.Size;
                        yield return excludeFolder;
                    }
                }
            }
        }

        /// <summary>
        /// As an iterator, this builds and logs the tree only when the results are enumerated. The
        /// total must be strictly greater than the threshold. The message shows the configured text
        /// rather than the parsed byte count.
        /// </summary>
        private IEnumerable<AnalyzerResult> AnalyzeFolder(IDeviceController controller, IArchiveFolder r1Folder)
        {
            var archiveFolderInfo = new ArchiveFolderInfo(r1Folder);

            TraceTree(archiveFolderInfo);

            if (archiveFolderInfo.Size > FolderSizeThreshold)
            {
                var folderInfos = ComputeFoldersToExclude(archiveFolderInfo, archiveFolderInfo.Size).ToArray();

                TraceLogger.Debug("Would exclude the folders " + string.Join(", ", folderInfos.Select(x => x.Name)));

                string message = string.Format(Resources.KrlFolderSizeToBigMessage, r1Folder.Name, configuredThreshold);

                yield return AnalyzerResult.Warning(this, controller.DefaultName() + $"#{Name}", message, ComputeSolutions(folderInfos));
            }
        }

        /// <summary>
        /// Names are compared in lowercase, so "System", "PROGRAM", "TP" and "Mada" are never
        /// offered for exclusion as a whole.
        /// </summary>
        private bool CanBeExcluded(IArchiveFolderInfo subFolder)
        {
            string folderName = subFolder.Name.ToLowerInvariant();

            return folderName != "system" && folderName != "program" && folderName != "tp" && folderName != "mada";
        }

        /// <summary>
        /// No folders means no solution. One or more folders give a single Solution whose argument
        /// is the array of their archive folders; only the wording differs between the single and
        /// plural cases.
        /// </summary>
        private Solution[] ComputeSolutions(IArchiveFolderInfo[] excludeFolders)
        {
            if (excludeFolders.Length == 0)
            {
                return new Solution[0];
            }

            if (excludeFolders.Length == 1)
            {
                string solutionText = string.Format(Resources.ExcludeFolderFromAnalysisSolution, excludeFolders[0].Name);


                return new Solution[]
                {
                    new Solution(solutionText, IgnoreArchiveFolder, excludeFolders.Select(x => x.ArchiveFolder).ToArray())
                };
            }
            string text = string.Join(", ", excludeFolders.Select(x => x.Name));
            string couldNotUpdateSolution = string.Format(Resources.ExcludeFoldersFromAnalysisSolution, text);

            return new Solution[]
            {
                new Solution(couldNotUpdateSolution, IgnoreArchiveFolder, excludeFolders.Select(x => x.ArchiveFolder).ToArray())
            };
        }

        /// <summary>
        /// Later checks override earlier ones. With a 20 MB threshold, 500 KB is Verbose, 3 MB is
        /// Information, 12 MB is Warning and 25 MB is Error.
        /// </summary>
        private TraceEventType ComputeTraceType(IArchiveFolderInfo folderInfo)
        {
            var type = TraceEventType.Verbose;
            if(folderInfo.Size >= 1024 * 1024)
            {
                type = TraceEventType.Information;
            }
            if(folderInfo.Size > FolderSizeThreshold / 2)
            {
                type = TraceEventType.Warning;
            }
            if (folderInfo.Size > FolderSizeThreshold)
            {
                type = TraceEventType.Error;
            }
            return type;
        }

        /// <summary>
        /// A string that does not match falls back to 20 × 1024 × 1024 = 20971520 bytes.
        /// </summary>
        private int GetThreshold(string folderSizeThreshold)
        {
            if (TryParse(folderSizeThreshold, out int size, out int unitMultiplicand))
            {
                TraceLogger.Debug("Using configured krl folder size threshold of " + folderSizeThreshold);

                return size * unitMultiplicand;
            }

            return 20 * 1024 * 1024;
        }

        /// <summary>
        /// The command is looked up on every call and receives the solution's argument as its
        /// parameter. True is returned whatever the command does.
        /// </summary>
        private bool IgnoreArchiveFolder(object archiveFolder)
        {
            var command = TheApplication.GetEssentialService<ISyritiaCommandManager>().GetCommandInfo("KrlEditor.KrlModelIgnore").Command;

            command.Execute(null, archiveFolder);

            return true;
        }

        private void TraceFolderInfo(ArchiveFolderInfo folderInfo, TraceEventType type)
        {
            TraceLogger.WriteLine("Analyzed " + folderInfo.ArchiveFolder.Name, type);
            TraceLogger.WriteLine($"   Size         : {folderInfo.Size} Byte ({folderInfo.Size / 1024} KB)", type);
            TraceLogger.WriteLine($"   Direct files : {folderInfo.FileCount}", type);
            TraceLogger.WriteLine($"   Total files  : {folderInfo.TotalFileCount}", type);
            TraceLogger.WriteLine($"   Folder count : {folderInfo.FolderCount}", type);
            TraceLogger.WriteLine("", type);
        }

        /// <summary>
        /// Each level indents two more spaces. The name column is padded to 60 characters before a
        /// tab and the display size, and the line's trace type follows the folder's size.
        /// </summary>
        private void TraceTree(IArchiveFolderInfo folderInfo, int indent = 0)
        {
            var type = ComputeTraceType(folderInfo);
            var line = (string.Empty.PadLeft(indent) + "- " + folderInfo.ArchiveFolder.Name + " :").PadRight(60);
            TraceLogger.WriteLine($"{line}\t{folderInfo.DisplaySize} (in {folderInfo.TotalFileCount} files)", type);
            indent += 2;
            foreach (var subFolder in folderInfo.FolderInfos)
            {
                TraceTree(subFolder, indent);
            }
        }

        /// <summary>
        /// When int.Parse throws, for example on a digit run too large for an int, the error is
        /// logged before the default is used. A string with no digits returns false without
        /// logging. On failure both outputs are -1.
        /// </summary>
        private bool TryParse(string folderSizeThreshold, out int size, out int unitMultiplicand)
        {
            try
            {
                Match thresholdMatch = thresholdRegex.Match(folderSizeThreshold);
                if (thresholdMatch.Success)
                {
                    size = int.Parse(thresholdMatch.Groups["Size"].Value);

                    unitMultiplicand = Enum.TryParse(thresholdMatch.Groups["Unit"].Value, true, out SizeUnits parsedUnit) ? (int)parsedUnit : (int)SizeUnits.B;

                    return true;
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Error("Invalid KrlFolderSizeThreshold format: " + ex.Message);
                TraceLogger.Debug("Using default krl folder size threshold of 20 MB");
            }

            size = -1;
            unitMultiplicand = -1;

            return false;
        }
    }
}
