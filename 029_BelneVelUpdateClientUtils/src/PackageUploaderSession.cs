using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Update.ClientUtils.FileLoading;
using BelneVel.Update.ClientUtils.FileLoading.Packages;
using IPackageFile = BelneVel.Update.ClientUtils.FileLoading.Packages.IPackageFile;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Packages;

namespace BelneVel.Update.ClientUtils
{
    /// <summary>
    /// Starts a server to serve update packages on demand of an update job.
    /// </summary>
    /// <seealso cref="IPackageUploadSession" />
    public class PackageUploaderSession : IPackageUploadSession
    {
        private bool disposed;
        private bool initialized;

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageUploaderSession" /> class.
        /// </summary>
        public PackageUploaderSession()
            : this(new UpdateInstructionSetProvider())
        {
        }
        
        /// <summary>
        /// Gets or sets the maximum number of concurrent uploads.
        /// </summary>
        /// <value>
        /// The maximum number of concurrent uploads.
        /// The default value is 10.
        /// </value>
        public int MaxConcurrentUploads { get; set; } = 10;

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageUploaderSession" /> class.
        /// </summary>
        /// <param name="instructionDataLoader">The instruction data loader.</param>
        /// <exception cref="System.ArgumentNullException">instructionDataLoader</exception>
        public PackageUploaderSession([NotNull] IUpdateInstructionSetProvider instructionDataLoader)
        {
            if (instructionDataLoader == null)
            {
                throw new ArgumentNullException(nameof(instructionDataLoader));
            }

            this.InstructionDataLoader = instructionDataLoader;
        }
        
        /// <summary>
        /// Gets the installation instructions file.
        /// </summary>
        /// <value>
        /// The installation instructions file.
        /// </value>
        public string InstructionFile { get; protected set; }

        /// <summary>
        /// Gets a collection of installation instructions.
        /// </summary>
        /// <value>
        /// A collection of installation instructions.
        /// </value>
        public IUpdateInstructionSet InstructionSet { get; protected set; }

        /// <summary>
        /// Gets the instruction data loader.
        /// </summary>
        /// <value>
        /// The instruction data loader.
        /// </value>
        protected IUpdateInstructionSetProvider InstructionDataLoader { get; }

        /// <summary>
        /// Gets or sets the package uploader.
        /// </summary>
        /// <value>
        /// The package uploader.
        /// </value>
        protected PackageUploader PackageUploader { get; private set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="instructionFile">The instruction file.</param>
        /// <exception cref="InvalidOperationException">Session was already initialized.</exception>
        /// <exception cref="PackageFileNotFoundException">
        /// A package file was referenced by an instruction, but does not exist.
        /// </exception>
        public virtual void Initialize([NotNull] string instructionFile)
        {
            // Initialize runs once, since it creates the PackageUploader and clears the download
            // URLs of the instructions.
            if (this.initialized)
            {
                throw new InvalidOperationException("Session was already initialized");
            }

            if (instructionFile == null)
            {
                throw new ArgumentNullException(nameof(instructionFile));
            }

            this.InstructionFile = Path.GetFullPath(instructionFile);
            // The editable copy is what gets modified and later exposed as InstructionSet.
            EditableUpdateInstructionSet instructions = this.InstructionDataLoader.LoadInstructionSet(instructionFile, out IPackageFileProvider packageFileProvider).ToEditable();
            // MaxConcurrentUploads is read only here, so changing it after Initialize does not
            // affect the uploader.
            this.PackageUploader = new PackageUploader(this.MaxConcurrentUploads);

            foreach (EditableUpdateInstruction instruction in instructions.Instructions.Where(this.IsUploadRequiredForInstruction))
            {
                IPackage package = instruction.ToPackage();

                // Several instructions can name the same package; only the first registers it,
                // which avoids the duplicate-key throw in RegisterPackage.
                if (!this.PackageUploader.IsPackageRegistered(package))
                {
                    IPackageFile foundPackageFile = packageFileProvider.GetPackageFile(instruction.Package.DownloadUrl);
                    // The first missing file aborts initialization, and initialized stays false.
                    if (!foundPackageFile.File.Exists)
                    {
                        throw new PackageFileNotFoundException(foundPackageFile);
                    }
                    this.PackageUploader.RegisterPackage(package, foundPackageFile.File);
                }

                // The URL is cleared for every instruction that needs an upload, including
                // packages that were already registered. The file then reaches the job only
                // through the uploader.
                instruction.Package.DownloadUrl = null;
            }

            this.InstructionSet = instructions;
            this.initialized = true;
        }

        /// <summary>
        /// Sets up the upload handler of this instance to upload missing packages to the proper update job.
        /// </summary>
        /// <param name="job">The job.</param>
        public void StartUploadForJob([NotNull] IUpdateJob job)
        {
            // Valid only after Initialize; before that PackageUploader is null.
            this.PackageUploader.Start(job);
        }

        /// <summary>
        /// Clean-up managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true" /> if the work to dispose managed resources should be done.
        /// <see langword="false" /> if only unmanaged resources should be disposed.
        /// </param>
        protected void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The null check covers disposal before Initialize or after a failed
                    // Initialize.
                    this.PackageUploader?.Dispose();
                    this.DisposeOverride();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Clean-up managed resources.
        /// </summary>
        /// <para/>
        /// This method will only be called if <see cref="Dispose(bool)"/> is called with <c>disposing = true</c>.
        protected virtual void DisposeOverride()
        {
        }
        
        /// <summary>
        /// Determines whether an upload is required by the specified instruction.
        /// </summary>
        /// <param name="instruction">The instruction.</param>
        /// <returns>
        ///   <c>true</c> if an upload is required by the specified instruction; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool IsUploadRequiredForInstruction([NotNull] IUpdateInstruction instruction)
        {
            if (instruction.DesiredAction == InstallationAction.Install)
            {
                // Only installs with a non-blank DownloadUrl need a local file to be uploaded.
                return !string.IsNullOrWhiteSpace(instruction.Package?.DownloadUrl);
            }

            return false;
        }

        /// <summary>
        /// Releases the resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
