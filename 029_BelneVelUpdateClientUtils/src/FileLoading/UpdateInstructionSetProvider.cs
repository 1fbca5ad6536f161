/*
 * Finds a loader for an instruction file and pairs the loaded set with a package file provider.
 * The JSON and XML loaders go first; if neither claims the file or loading fails, the archive
 * loader gets a turn. A plain file yields a provider rooted at its directory, and an archive
 * yields a provider reading from that archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landalia.Logging;
using BelneVel.Update.ClientUtils.FileLoading.Packages;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.FileLoading
{
    public class UpdateInstructionSetProvider : IUpdateInstructionSetProvider
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<UpdateInstructionSetProvider>();
        private readonly List<IFormatLoader> normalLoaders = new List<IFormatLoader> {new JsonLoader(), new XmlLoader()};
        private readonly List<IFormatLoader> compressedLoaders = new List<IFormatLoader> {new CompressedFileLoader()};

        public IUpdateInstructionSet LoadInstructionSet(string filePath, out IPackageFileProvider packageFileProvider)
        {
            Logger.Info($"Loading instruction file from {filePath}");
            // The path is made absolute against the current directory, so the existence check, the
            // loaders and the provider's root all use the same path.
            filePath = Path.GetFullPath(filePath);

            if (!File.Exists(filePath))
                throw new FileNotFoundException("The instruction file could not be found.", filePath);

            // For "update.xml", JsonLoader sniffs the first line and finds "<" rather than "{", so
            // it returns false and XmlLoader takes the file.
            IUpdateInstructionSet instructionSet = TryLoad(normalLoaders, filePath);

            if (instructionSet != null)
            {
                packageFileProvider = new DefaultPackageFileProvider(Path.GetDirectoryName(filePath));
                return instructionSet;
            }

            instructionSet = TryLoad(compressedLoaders, filePath);

            if (instructionSet != null)
            {
                packageFileProvider = new CompressedPackageFileProvider(filePath);
                return instructionSet;
            }

            throw new FormatException($"Invalid format of update instruction file {filePath}");
        }

        public IUpdateInstructionSet LoadInstructionSet(string filePath)
        {
            return LoadInstructionSet(filePath, out _);
        }

        /// <summary>
        /// Only the first loader whose CanLoad answers true is tried, even if it then fails; its
        /// exception is logged and null is returned so the caller falls through. CanLoad runs
        /// outside the try, so errors while probing reach the caller.
        /// </summary>
        private static IUpdateInstructionSet TryLoad(ICollection<IFormatLoader> loaders, string filePath)
        {
            var firstResponsibleLoader = loaders.FirstOrDefault(x => x.CanLoad(filePath));

            if (firstResponsibleLoader != null)
            {
                try
                {
                    Logger.Debug(() => $"Using file loader of type {firstResponsibleLoader.GetType()}");
                    return firstResponsibleLoader.Load(filePath);
                }
                catch (Exception ex)
                {
                    Logger.Error("Error while loading the instruction file.", ex);
                }
            }

            return null;
        }
    }
}
