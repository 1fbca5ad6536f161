using System;
using System.IO;
using JetBrains.Annotations;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.Atoms.Device;
using BelneVel.Krl2.Contracts;
using Syritia.Documents;

namespace BelneVel.EditorsAdapter.Common.Documents
{
    /// <summary>
    /// Defines the contract for an object that provides a file.
    /// </summary>
    public abstract class FileProvider : IFileProvider
    {
        private readonly IKrlModelManager krlModelManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileProvider"/> class.
        /// </summary>
        /// <param name="krlModelManager"></param>
        /// <exception cref="ArgumentNullException"></exception>
        protected FileProvider([NotNull] IKrlModelManager krlModelManager)
        {
            if (krlModelManager == null)
            {
                throw new ArgumentNullException("krlModelManager");
            }

            this.krlModelManager = krlModelManager;
        }

        public IDocument2 GetDocumentFile(IDocumentFileProvider documentFileProvider, string filePath)
        {
            return documentFileProvider.ProvideDocument(filePath);
        }

        /// <summary>
        /// Gets the <see cref="IExternalFile"/> for the specified document.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>Returns null if the given file path is not point to a valid <see cref="IExternalFile"/>.</returns>
        public abstract IExternalFile GetExternalFile(string filePath);

        [CanBeNull]
        public FileInfo GetFileSystem(string filePath)
        {
            try
            {
                // Relative or malformed paths make the Uri constructor throw, and then null is
                // returned.
                var uri = new Uri(filePath);
                // Only file URIs map to the file system; other schemes give null.
                if (uri.IsFile)
                {
                    return new FileInfo(filePath);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Stream GetSystemModule(string filePath)
        {
            return this.krlModelManager.GetModule(filePath).SystemModule.OpenRead();
        }
    }
}
