using System.IO;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.CoreUtil.IO;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// ViewModel for a, part of control parameters (MADA-Definition-File), krl file.
    /// </summary>
    public class VMKrlFile : VMBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VMKrlFile"/> class.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="domainObject">The domain object.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="atomsServices">The atoms services.</param>
        public VMKrlFile(
            IArchiveFile file, 
            IDomainObject domainObject, 
            IObjectStore objectStore, 
            IAtomsServices atomsServices) 
            : base(domainObject, objectStore, atomsServices)
        {
            // The archive file is copied into the temp folder because its text is read through an
            // ordinary file path.
            var ioFile = file.Copy(new DirectoryInfo(Path.GetTempPath()), false, true);
            using (TextReader tr = File.OpenText(ioFile.FullName))
            {
                this.Text = tr.ReadToEnd();
            }

            // The copy is deleted only after the reader is closed; an exception while reading
            // leaves the temp file behind.
            ioFile.Delete();
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }
    }
}
