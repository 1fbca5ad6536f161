/*
 * Resolves package download URLs to entries inside the archive the instruction set came from,
 * tagging each result as Compressed.
 */
using System;
using System.IO;
using BelneVel.FileServer.Files;

namespace BelneVel.Update.ClientUtils.FileLoading.Packages
{
    public class CompressedPackageFileProvider : IPackageFileProvider
    {
        public string ZipFilePath { get; }

        public CompressedPackageFileProvider(string zipFilePath)
        {
            ZipFilePath = zipFilePath ?? throw new ArgumentNullException(nameof(zipFilePath));
        }

        /// <summary>
        /// The URL goes on unchanged as the entry reference and as the resolved URL; its last path
        /// segment becomes the file name.
        /// </summary>
        public IPackageFile GetPackageFile(string downloadUrl)
        {
            var downloadFile = new ZipEntryFile(ZipFilePath, downloadUrl, Path.GetFileName(downloadUrl));

            return new PackageFile(PackageFileSource.Compressed, downloadUrl, downloadFile);
        }
    }
}
