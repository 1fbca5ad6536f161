namespace BelneVel.BrisaLio
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using AtomsServices;
    using Properties;
    using AtomsServices.ProjectTemplatesHandling;

    using BelneVel.CoreUtil.Logging;

    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;

    /// <summary>
    ///     Project properties which have to be defined in the solution explorer.
    /// </summary>
    public class ProjectProperties
    {
        /// <summary>
        ///     Height of the preview image displayed in the project properties window.
        /// </summary>
        public static readonly int PreviewImageHeight = 160;

        /// <summary>
        ///     Width of the preview image displayed in the project properties window.
        /// </summary>
        public static readonly int PreviewImageWidth = 215;

        private readonly IObjectStore objectStore;

        private string description;

        private string id;

        private Image image;

        private FileInfo solutionFileInfo;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ProjectProperties" /> class.
        /// </summary>
        /// <param name="objectStore">Object store to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="objectStore" /> is <c>null</c>.</exception>
        public ProjectProperties(IObjectStore objectStore)
            : this(objectStore, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ProjectProperties" /> class.
        /// </summary>
        /// <param name="objectStore">Object store to use.</param>
        /// <param name="solutionConnectionString">Solution connection string to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="objectStore" /> is <c>null</c>.</exception>
        public ProjectProperties(IObjectStore objectStore, string solutionConnectionString)
        {
            // Both store constructors end with objectStore set; the template constructor never
            // sets it, so Save on such an instance has no store to write to.
            if (objectStore == null)
            {
                throw new ArgumentNullException(
                    "objectStore", 
                    "You have to provide a valid reference to IObjectStore.");
            }
            this.objectStore = objectStore;
            // With no explicit connection string and no open solution there is nothing to read, so
            // the fields stay at their defaults and IsValid stays false.
            if (string.IsNullOrEmpty(solutionConnectionString) && !objectStore.Solution.IsOpen)
            {
                return;
            }
            // An explicit connection string wins over the solution that is currently open in the
            // store.
            if (string.IsNullOrEmpty(solutionConnectionString))
            {
                solutionConnectionString = objectStore.Solution.ConnectionString;
            }

            this.InitFields(solutionConnectionString);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ProjectProperties" /> class.
        /// </summary>
        /// <param name="templateDescription">ProjectTemplateDescription-Object for initialisation</param>
        public ProjectProperties(ProjectTemplateDescription templateDescription)
        {
            this.Version = "1.0.0.0";
            this.CreationDate = this.LastSaveTime = DateTime.Now;
            // Assigned through the property, so the all-zero GUID is stored as written; only a
            // null or empty value would be swapped for a fresh GUID.
            this.Identifier = Guid.Empty.ToString();
            this.IsValid = true;
        }

        /// <summary>
        ///     Gets the connection string for the object store
        /// </summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        ///     Gets the date of creation of this solution.
        /// </summary>
        public DateTime CreationDate { get; private set; }

        /// <summary>
        ///     Gets or sets the description of this solution.
        /// </summary>
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                // Null is stored as an empty string, so readers of Description never get null.
                this.description = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }

        /// <summary>
        ///     Gets or sets the solution identifier.
        /// </summary>
        public string Identifier
        {
            get
            {
                return this.id;
            }

            set
            {
                // Null or empty gets a freshly generated GUID, so each such assignment yields a
                // different identifier.
                this.id = string.IsNullOrEmpty(value) ? Guid.NewGuid().ToString() : value;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this project contains a valid name.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        ///     Gets the last save time of this project.
        /// </summary>
        public DateTime LastSaveTime { get; private set; }

        /// <summary>
        ///     Gets or sets the preview image displayed in the porject properties
        /// </summary>
        public Image PreviewImage
        {
            get
            {
                // When no image is set, the getter returns the shared placeholder resource, while
                // Save still sees the null field.
                return this.image ?? Resources.ImgNoPreview;
            }

            set
            {
                this.image = value;
            }
        }

        /// <summary>
        ///     Gets or sets the project title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        ///     Gets the version of this solution.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        ///     Saves the information of this object into the solution.
        /// </summary>
        public void Save()
        {
            // The raw field is passed rather than PreviewImage, so the placeholder image is never
            // written back into the solution.
            SavePreviewImage(this.objectStore.Solution, this.image);
            // Metadata is fetched again by ConnectionString, so Save relies on InitFields having
            // set it from an opened solution.
            ISolutionInfo solutionInfo = ((ISolutionInfoService)this.objectStore.Solution).GetMetadata(this.ConnectionString);
            solutionInfo.Description = this.Description;
            solutionInfo.Title = this.Title;
            solutionInfo.Save();
        }

        private static void SavePreviewImage(Syritia.ObjectStore.Model.ISolution solution, Image previewImage)
        {
            if (previewImage != null)
            {
                SolutionMetadataManager.SetPreviewImage(solution, previewImage);
            }
        }

        /// <summary>
        /// Any failure while reading metadata is logged and marks the instance invalid instead of
        /// throwing out of the constructor.
        /// </summary>
        private void InitFields(string solutionConnectionString)
        {
            ISolutionInfo solutionInfo = null;

            try
            {
                this.ConnectionString = solutionConnectionString;
                solutionInfo = ((ISolutionInfoService)this.objectStore.Solution).GetMetadata(this.ConnectionString);
                this.solutionFileInfo = new FileInfo(this.ConnectionString);

                // The field is written directly, so an empty stored identifier stays empty here
                // and is not replaced with a new GUID.
                this.id = solutionInfo.Identifier;
                this.Version =
                    SolutionMetadataManager.GetExtendedInfoField(
                        solutionInfo, 
                        SolutionMetadataManager.PredefinedFields.ProgramVersion);

                this.LastSaveTime = this.solutionFileInfo.LastWriteTime;
                this.Description = solutionInfo.Description;
                // The title is the solution file name with its extension, not a title held in the
                // metadata.
                this.Title = Path.GetFileName(this.ConnectionString);

                try
                {
                    // A stored creation date is parsed invariantly and treated as UTC; without
                    // one, the file system creation time is used.
                    this.CreationDate = (!string.IsNullOrEmpty(solutionInfo.Created))
                                            ? DateTime.Parse(
                                                solutionInfo.Created, 
                                                CultureInfo.InvariantCulture, 
                                                DateTimeStyles.AssumeUniversal)
                                            : this.solutionFileInfo.CreationTime;
                }
                catch
                {
                    // The parcing of the created dateTime can fail for several reasons.
                    // In this cases we have to use another representation to get the information
                    this.CreationDate = this.solutionFileInfo.CreationTime;
                }

                // Set only after every earlier read succeeded, so a partial read leaves IsValid
                // false.
                this.IsValid = true;
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
                this.IsValid = false;
            }

            // Preview loading is skipped for invalid instances, so PreviewImage returns the
            // placeholder.
            if (!this.IsValid)
            {
                return;
            }

            try
            {
                // A preview failure is only logged and does not change IsValid.
                this.PreviewImage = (solutionInfo != null)
                                        ? SolutionMetadataManager.GetPreviewImage(solutionInfo)
                                        : null;
            }
            // Ignoring. This is thrown when no preview image exists when the image is null.
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
            }
        }
    }
}
