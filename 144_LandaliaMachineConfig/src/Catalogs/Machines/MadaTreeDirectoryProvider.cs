/*
 * Walks a directory tree breadth-first from a root and lazily yields each directory that passes
 * either of two machine-directory tests, tagged CMS or classical. The CMS test is tried first, so
 * a directory meeting both counts as CMS. The traversal keeps descending below CMS matches and
 * below non-matches, but never below a classical match. Work happens only as the caller enumerates
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Logging;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// Scans the MADA tree for machine directories.
    /// </summary>
    public class MadaTreeDirectoryProvider
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<MadaTreeDirectoryProvider>();

        private readonly IDirectoryInfo madaTreeRootDirectory;

        public MadaTreeDirectoryProvider(IDirectoryInfo madaTreeRootDirectory)
        {
            this.madaTreeRootDirectory = madaTreeRootDirectory;
        }

        public IEnumerable<MadaTreeMachineDirectory> GetMachineDirectories()
        {
            return GetMachineDirectories(this.madaTreeRootDirectory);
        }

        /// <summary>
        /// Needs at least one .dat file directly in the directory plus Parameters.xml or
        /// KRCAxes.xml. The .dat suffix check here uses the default comparison, not the ignore-case
        /// one used in the classical test.
        /// </summary>
        private static bool IsCmsMachineDirectory(IDirectoryInfo candidate)
        {
            return candidate.GetFiles().Any(f => f.Name.EndsWith(".dat")) &&
                (candidate.GetFile("Parameters.xml").Exists || candidate.GetFile("KRCAxes.xml").Exists);
        }

        /// <summary>
        /// Needs Config and R1 subdirectories, and R1 must hold exactly one .dat file, or exactly
        /// two that each end in $machine.dat or $robcor.dat. Example: a.dat plus b$robcor.dat gives
        /// false.
        /// </summary>
        private static bool IsClassicalMachineDirectory(IDirectoryInfo candidate)
        {
            if (!candidate.GetDirectory("Config").Exists)
            {
                return false;
            }

            var r1 = candidate.GetDirectory("R1");
            if (!r1.Exists)
            {
                return false;
            }

            var datFiles = r1.GetFiles().Where(f => f.Name.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase)).ToArray();
            if (datFiles.Length == 1)
            {
                return true;
            }

            // Zero .dat files, or three or more, reach this branch and are rejected with a
            // warning.
            if (datFiles.Length != 2)
            {
                Logger.Warn($"Skipped directory '{candidate}' because it contains more than two .dat files");
                return false;
            }

            return datFiles.All(f => f.Name.EndsWith("$machine.dat", StringComparison.InvariantCultureIgnoreCase) ||
                f.Name.EndsWith("$robcor.dat", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// The queue gives breadth-first order, so shallower matches are yielded before deeper
        /// ones.
        /// </summary>
        private IEnumerable<MadaTreeMachineDirectory> GetMachineDirectories(IDirectoryInfo dir)
        {
            var queue = new Queue<IDirectoryInfo>();
            queue.Enqueue(dir);

            while (queue.Any())
            {
                var candidate = queue.Dequeue();

                if (IsCmsMachineDirectory(candidate))
                {
                    yield return new MadaTreeMachineDirectory(MadaTreeMachineDirectoryType.CmsMadaTreeDirectory, this.madaTreeRootDirectory, candidate);
                    // Subdirectories of a CMS directory are still scanned, so nested machine
                    // directories are found too.
                    foreach (var d in candidate.GetDirectories())
                    {
                        queue.Enqueue(d);
                    }
                }
                else if (IsClassicalMachineDirectory(candidate))
                {
                    // The subtree of a classical directory is not queued, so nothing below it is
                    // reported.
                    yield return new MadaTreeMachineDirectory(MadaTreeMachineDirectoryType.ClassicalMadaTreeDirectory, this.madaTreeRootDirectory, candidate);
                }
                else
                {
                    foreach (var d in candidate.GetDirectories())
                    {
                        queue.Enqueue(d);
                    }
                }
            }
        }
    }
}
