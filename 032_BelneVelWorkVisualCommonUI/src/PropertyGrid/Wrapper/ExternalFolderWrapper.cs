/*
 * Shows an archive folder in a property grid: its name, full path, parent name, archive,
 * existence, file attributes, and counts of files and subfolders. Every member reads straight from
 * the wrapped folder. Attributes is the only member that also writes back, and its setter does not
 * raise the shared grid change flag.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System.ComponentModel;
    using System.IO;
    using Syritia.Archive;

    public class ExternalFolderWrapper : Wrapper<IArchiveFolder>
    {
        public ExternalFolderWrapper(IArchiveFolder originalObject) : base(originalObject)
        {
        }

        public string Archive
        {
            get
            {
                // The archive is shown through its ToString, so the text depends on how that type
                // formats itself.
                return this.OriginalObject.Archive.ToString();
            }
        }

		/// <summary>
		/// Attributes and Archive have no Category attribute, so the grid places them in its
		/// default group.
		/// </summary>
		public FileAttributes Attributes
        {
            get
            {
                return this.OriginalObject.Attributes;
            }

            set
            {
                this.OriginalObject.Attributes = value;
            }
        }

        [Description("The displayed name of this object. If this value is not set, the system name of the object will be returned.")]
        [Category("Details")]
        [DisplayName("Name")]
        public string DisplayName
        {
            get
            {
                // Returns Name directly. There is no setter, so the grid shows this entry as
                // read-only.
                return this.OriginalObject.Name;
            }
        }

        [Description("Indicates if the folder exists.")]
        public bool Exists
        {
            get
            {
                return this.OriginalObject.Exists;
            }
        }

        [Category("Details")]
        public string FullName
        {
            get
            {
                return this.OriginalObject.FullName;
            }
        }

        [Description("The number of files located in the selected object.")]
        [DisplayName("Number of Files")]
        public int NumberOfFiles
        {
            get
            {
                // The count is taken from the Files collection each time the grid reads the value.
                return this.OriginalObject.Files.Count;
            }
        }

        [Description("The number of folders located in the selected object.")]
        [DisplayName("Number of Folders")]
        public int NumberOfFolders
        {
            get
            {
                return this.OriginalObject.Folders.Count;
            }
        }

        [Description("The parent folder.")]
        [Category("Details")]
        [DisplayName("Parent")]
        public string ParentFolderDisplayName
        {
            get
            {
                // Shows only the parent folder's Name, not its full path.
                return this.OriginalObject.Parent.Name;
            }
        }
    }
}
