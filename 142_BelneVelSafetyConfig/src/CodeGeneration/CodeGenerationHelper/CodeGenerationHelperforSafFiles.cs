namespace BelneVel.SafetyConfig.CodeGeneration.CodeGenerationHelper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using BelneVel.SafetyConfig.Common;
    using Syritia.Archive;
    using BelneVel.SafetyConfig.Common.SafeDevSaf;

    /// <summary>
    /// This class is used to get all files from safeApp.
    /// This class needs the subclasses of <see cref="IExternalArchiveFile"/> interface.
    /// </summary>
    public class CodeGenerationHelperforSafFiles : IDisposable
    {
        /// <summary>
        /// Field for the singleton pattern declaration.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Singleton")]
        private static CodeGenerationHelperforSafFiles instance;
        /// <summary>
        /// Set once by Dispose; every later call to Dispose then returns at once.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// Cache of the file contents. Null means not filled yet; an empty list means no file was
        /// found.
        /// </summary>
        private List<FileContent> safFilesContent;

        /// <summary>
        /// Prevents a default instance of the <see cref="CodeGenerationHelperforSafFiles"/> class from being created.
        /// This class is implemented according to the singleton pattern.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1642:ConstructorSummaryDocumentationMustBeginWithStandardText", Justification = "Private construtor")]
        private CodeGenerationHelperforSafFiles()
        {
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="CodeGenerationHelperforSafFiles"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1604:ElementDocumentationMustHaveSummary", Justification = "Finalizer")]
        ~CodeGenerationHelperforSafFiles()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Releases the resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Cleanup has already run here, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implements the singleton pattern and provides access to the only instance of this class.
        /// </summary>
        /// <value>The only instance of this class.</value>
        public static CodeGenerationHelperforSafFiles Instance
        {
            get
            {
                // Created on first access. After Dispose clears the field, the next access builds
                // a new instance.
                return instance ?? (instance = new CodeGenerationHelperforSafFiles());
            }
        }

        /// <summary>
        /// Gets the content of safety project to be signed
        /// </summary>
        public List<FileContent> SafFilesContent
        {
            get
            {
                // Filled on first read. Before Initialize the provider is null, so every lookup
                // fails inside SetFileContent and an empty list is cached until Initialize
                // replaces it.
                return this.safFilesContent ?? (this.safFilesContent = this.SetFileContent(new[] { RuntimeFileManager.SCtlInfoFileName, SafeDevSafFileManager.SafeDevFileName, RuntimeFileManager.UserPdiFileName }));
            }
        }

        private IExternalArchiveFile ExternalFileProvider { get; set; }

        /// <summary>
        /// Method to initialize the class with any object implementing <see cref="IExternalArchiveFile"/> interface as parameter
        /// </summary>
        /// <param name="externalFileProvider">External file provider for safe files</param>
        /// <returns>returns the singleton object</returns>
        public CodeGenerationHelperforSafFiles Initialize(IExternalArchiveFile externalFileProvider)
        {
            if (externalFileProvider == null)
            {
                throw new ArgumentNullException("externalFileProvider");
            }

            // Must be set before SetFileContent, which reads every file through this provider.
            this.ExternalFileProvider = externalFileProvider;
            // Reloads at once and overwrites any earlier cache, so a new provider takes effect
            // immediately.
            this.safFilesContent = this.SetFileContent(new[] { RuntimeFileManager.SCtlInfoFileName, SafeDevSafFileManager.SafeDevFileName, RuntimeFileManager.UserPdiFileName });
            return Instance;
        }

        /// <summary>
        /// This method fills the content of files which are required for deployment of safe project for TP-signing.
        /// </summary>
        /// <param name="safeFileNames">List containing names of required safefiles</param>
        /// <returns>List of file content</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "External Interface")]
        internal List<FileContent> SetFileContent(IEnumerable<string> safeFileNames)
        {
            // Keeps the order of the names. Missing or failing files are left out, so the result
            // may be shorter than the input or empty.
            List<FileContent> fileContentList = new List<FileContent>();

            foreach (string fileName in safeFileNames)
            {
                try
                {
                    IArchiveFile archiveFile = this.ExternalFileProvider.GetExternalFile(fileName);

                    if (archiveFile != null)
                    {
                        fileContentList.Add(this.ExternalFileProvider.SetFileHeader(archiveFile, fileName));
                    }
                }
                catch
                {
                    // Getting content for all the safe files is not so important for the process.
                    // We might get a null file also for other safe file reasons, so skipping this file
                }
            }

            return fileContentList;
        }

        /// <summary>
        /// Only an explicit Dispose clears the shared instance and the cache. The finalizer path
        /// only marks the object.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                instance = null;
                this.safFilesContent = null;
            }

            this.isDisposed = true;
        }
    }
}
