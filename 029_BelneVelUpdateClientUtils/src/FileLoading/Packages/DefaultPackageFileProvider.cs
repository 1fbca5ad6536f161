/*
 * Turns package download URLs into files on disk or over HTTP, resolving relative URLs against a
 * root directory. A URL that resolves to a file URI becomes a FileSystem package; anything else
 * becomes an Http package.
 */
using System;
using System.IO;
using BelneVel.FileServer;
using BelneVel.FileServer.Files;

namespace BelneVel.Update.ClientUtils.FileLoading.Packages
{
    public class DefaultPackageFileProvider : IPackageFileProvider
    {
        public string RootPath { get; }

        public DefaultPackageFileProvider(string rootPath)
        {
            RootPath = rootPath;
        }

        public IPackageFile GetPackageFile(string downloadUrl)
        {
            var uri = ConvertToAbsolutUri(RootPath, downloadUrl);
            IDownloadFile file;

            if (!uri.IsFile)
            {
                file = new HttpFile(uri.OriginalString, GetName(uri));
            }
            else
            {
                file = new PhysicalFile(uri.LocalPath);
            }

            // Stores the resolved URI's string form, not the raw URL, as the resolved download
            // URL.
            return new PackageFile(uri.IsFile ? PackageFileSource.FileSystem : PackageFileSource.Http, uri.ToString(), file);
        }

        public static Uri ConvertToAbsolutUri(string rootPath, string url)
        {
            try
            {
                return new Uri(url);
            }
            catch (Exception)
            {
                if (string.IsNullOrEmpty(rootPath))
                {
                    throw;
                }

                return new Uri(Path.Combine(rootPath, url));
            }
        }

        /// <summary>
        /// The query keeps its leading "?", so any '=' lies past index 0: "?id=5&amp;file=pkg.zip"
        /// yields "pkg.zip". Without an '=', the URL's last segment is used. If either step throws,
        /// a new GUID string becomes the name.
        /// </summary>
        private static string GetName(Uri uri)
        {
            try
            {
                int lastQueryStartIndex = uri.Query.LastIndexOf('=');
                if (lastQueryStartIndex > 0)
                {
                    return uri.Query.Substring(lastQueryStartIndex + 1);
                }
                return Path.GetFileName(uri.OriginalString);
            }
            catch (Exception)
            {
                return Guid.NewGuid().ToString();
            }
        }
    }
}
