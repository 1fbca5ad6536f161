/*
 * Static helpers used by the PLC comparers. They find a controller's MP project folder in its
 * object store and reduce that folder tree to a checksum string. They also find the controller
 * option whose identifier, or the identifier of one of its required options, starts with PROCONOS.
 * ComputeProjectChecksum uses the private recursive walk, which collects per-file checksum bytes
 * in a fixed name order; those bytes are then turned into text and hashed. No state is kept
 * between calls.
 */
using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace BelneVel.Diff.Components.Comparer
{
    public class PlcCompareHelpers
    {
        /// <summary>
        /// Each byte is written as invariant decimal text with no separator, so bytes 7 and 200
        /// become "7200", and only the hash code of that whole string is returned, as text. A null
        /// folder adds no bytes.
        /// </summary>
        public static string ComputeProjectChecksum(IArchiveFolder rootFolder)
        {
             IList<byte> bytes = BuildChesckSumOnFiles(rootFolder);

            StringBuilder sb = new StringBuilder(bytes.Count);
            foreach (byte b in bytes)
                sb.Append(b.ToString(CultureInfo.InvariantCulture));

            return sb.ToString().GetHashCode().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only a top-level option is ever returned, even when the match is one of its required
        /// options. The first match in enumeration order wins, and null means that nothing matched
        /// or that the option list is null.
        /// </summary>
        public static IOptionDescription GetProconosOption(IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            if (controller.Options == null)
            {
                return null;
            }

            foreach (IOptionDescription optionDescription in controller.Options)
            {
                if (IsProconosIdentifier(optionDescription.Identifier))
                {
                    return optionDescription;
                }

                foreach (IOptionDescription reqOption in optionDescription.RequiredOptions)
                {
                    if (IsProconosIdentifier(reqOption.Identifier))
                    {
                        return optionDescription;
                    }
                }
            }

            return null;
        }

        public static IArchiveFolder GetProjectFolder(IDeviceController controller)
        {
            // The object store service is cast to a folder so the MP path under the controller's
            // root path can be looked up; null is returned when that folder does not exist.
            IArchiveFolder rootFolder = (IArchiveFolder) controller.GetService<IObjectStore>();
            string folderPath = ExternalFilesUtilities.GetRootPath(controller) + @"\MP";

            return rootFolder.FolderExists(folderPath) ? rootFolder.GetFolder(folderPath) : null;
        }

        public static IArchiveFolder GetProjectFolder(PlcProject plcProject)
        {
            return plcProject == null ? null : GetProjectFolder(plcProject.Controller);
        }

        public static bool IsProconosIdentifier(string identifier)
        {
            return identifier != null &&
                   identifier.ToUpperInvariant().StartsWith("PROCONOS");
        }

        /// <summary>
        /// Files come first, then subfolders recursively, each ordered by name ignoring case, so
        /// the byte sequence does not depend on the order the archive lists them in.
        /// </summary>
        private static IList<byte> BuildChesckSumOnFiles(IArchiveFolder rootFolder)
        {
            List<byte> checkSumBytes = new List<byte>();

            if (rootFolder == null)
            {
                return checkSumBytes;
            }

            IEnumerable<IArchiveFile> sortedFiles = rootFolder.Files.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase);
            foreach (IArchiveFile archiveFile in sortedFiles)
            {
                checkSumBytes.AddRange(archiveFile.ComputeCheckSum());
            }

            IEnumerable<IArchiveFolder> sortedSubFolder = rootFolder.Folders.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase);
            foreach (IArchiveFolder archiveFolder in sortedSubFolder)
            {
                checkSumBytes.AddRange(BuildChesckSumOnFiles(archiveFolder));
            }

            return checkSumBytes;
        }
    }
}
