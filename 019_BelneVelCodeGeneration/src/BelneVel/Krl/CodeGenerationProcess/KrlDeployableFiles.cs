using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CodeGeneration.Text;
using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.Krl.CodeGenerationProcess
{
    /// <summary>
    /// Base class which adds KRCElementType and Directory attributes to the deployment file description.
    /// </summary>
    [TemplateInstance("src")]
    [TemplateVariable("SourceModule")]
    public class DeployableThing : DeployableItem, IDeployable, ITargetProvider, ITarget, IBuildResult
    {
        #region member

        /// <summary>
        /// The deployment description of the file.
        /// </summary>
        protected readonly ExternalFileManifest manifest;

        /// <summary>
        /// The directory path of the deployed file.
        /// </summary>
        private string directoryPath;

        /// <summary>
        /// The  name of the file.
        /// </summary>
        private string fileName;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeployableThing"/> class.
        /// </summary>
        public DeployableThing() 
        {
            // Every file starts as a plain replace without pre or post actions; subclasses add the
            // element type and the install order.
            manifest = new ExternalFileManifest
            {
                Action = Action.Replace.ToString(),
                PreAction = Action.Undefined.ToString(),
                PostAction = Action.Undefined.ToString(),
                AdditionType = Atoms.Device.ExternalFileAdditionType.NotAdditional
            };
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets a value indicating whether build succeeded.
        /// </summary>
        /// <value>The bool value whether the build succeeded.</value>
        public bool BuildSucceeded
        {
            get
            {
                // Always true; Build reports no failure through this property.
                return true;
            }
        }
        
        public override Atoms.Device.ExternalFileManifest DeploymentDescription
        {
            get
            {
                return this.manifest;
            }
        }

        /// <summary>
        /// Gets or sets the directory path of the file.
        /// </summary>
        /// <value>The directory path.</value>
        public string DirectoryPath
        {
            get
            {
                return this.directoryPath;
            }

            set
            {
                this.directoryPath = value;
                // Also copies the path to the base Directory property, so both stay the same.
                this.Directory = value;
                // The manifest target is set only once both parts are known, whichever is set
                // first.
                if (this.fileName != null)
                {
                    this.manifest.ActionParameter = Path.Combine(this.directoryPath, this.fileName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the file name of the file.
        /// </summary>
        /// <value>The file name of the file.</value>
        public string FileName
        {
            get
            {
                return this.fileName;
            }

            set
            {
                // The stored name already carries the extension added by GetFullFileName, so the
                // getter never returns the raw value.
                this.fileName = this.GetFullFileName(value);
                if (this.directoryPath != null)
                {
                    this.manifest.ActionParameter = Path.Combine(this.directoryPath, this.fileName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the install sequence priority of the file
        /// See <seealso cref="PackageElementManifestExtension"/> for default seuquence numbers
        /// 
        /// The install sequence priority of the file, less means installed first.
        /// </summary>
        public int InstallSequencePrio
        {
            get
            {
                string comment;
                // The comment returned by the lookup is ignored.
                return PackageElementManifestExtension.GetInstallSequence(this.manifest, out comment);
            }

            set
            {
                PackageElementManifestExtension.SetInstallSequence(this.manifest, value);
            }
        }

        /// <summary>
        /// Gets the target (itself).
        /// </summary>
        /// <value>The target.</value>
        public ITarget Target
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets or sets the target path.
        /// </summary>
        /// <value>The target path.</value>
        public string TargetPath { get; set; }

        /// <summary>
        /// Gets the target output.
        /// </summary>
        /// <value>The target output.</value>
        DeployableItem IDeployable.TargetOutput
        {
            get
            {
                return this;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds the file into the temporary directory.
        /// </summary>
        /// <param name="item">not used.</param>
        /// <param name="model">not used.</param>
        /// <param name="outputDirectory">not used.</param>
        /// <returns>The <see cref="IBuildResult"/> itself.</returns>
        public IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
        {
            // The file is written to the temp folder, not to outputDirectory, which is ignored.
            this.TargetPath = Path.Combine(Path.GetTempPath(), this.fileName);

            var targetPath = this.TargetPath;
            var counter = 0;
            // An existing file is never overwritten; ".0", ".1" and so on are appended until a
            // free name is found.
            while (File.Exists(targetPath))
            {
                targetPath = string.Format("{0}.{1}", this.TargetPath, counter++);
            }

            this.TargetPath = targetPath;
            // Content is written as ASCII, so characters outside ASCII are replaced when written.
            using (StreamWriter tw = new StreamWriter(this.TargetPath, false, System.Text.Encoding.ASCII))
            {
                tw.Write(this.Content);
                tw.Close();
            }

            return this;
        }

        /// <summary>
        /// Deletes the built file.
        /// </summary>
        public void Clean()
        {
            // Clean must follow Build; before Build TargetPath is null and FileInfo throws.
            FileInfo fInfo = new FileInfo(this.TargetPath);
            if (fInfo.Exists)
            {
                fInfo.Delete();
            }
        }

        /// <summary>
        /// Gets the full name of the file.
        /// </summary>
        /// <param name="name">Name of the file without extension.</param>
        /// <returns>The full name of the deployment file.</returns>
        protected virtual string GetFullFileName(string name)
        {
            return name;
        }

        #endregion
    }

    public class DeployableDat : DeployableThing
    {
        public DeployableDat()
        {
            this.manifest.ElementType = KrcElementType.SPS.ToString();
            // 6500 is lower than the 7000 of the source file, so the data file is installed first.
            this.manifest.SetInstallSequence(6500);
            this.DirectoryPath = @"KRC:\R1\PROGRAM\"; 
        }

        protected override string GetFullFileName(string name)
        {
            return string.Format("{0}.dat", name);
        }
    }

    public class DeployableSrc : DeployableThing
    {
        public DeployableSrc()
        {
            this.manifest.ElementType = KrcElementType.SPS.ToString();
            // Installed after the matching data file, which uses 6500.
            this.manifest.SetInstallSequence(7000); 
            this.DirectoryPath = @"KRC:\R1\PROGRAM\";
        }

        protected override string GetFullFileName(string name)
        {
            return string.Format("{0}.src", name);
        }
    }
}
