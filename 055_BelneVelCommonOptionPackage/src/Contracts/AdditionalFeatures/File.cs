using System.Collections.Generic;


namespace BelneVel.Common.OptionPackage.Contracts.AdditionalFeatures
{

    /// <summary>
    /// Represents a file with changes.
    /// </summary>
    public class File
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="File"/> class.
        /// </summary>
        public File()
        {
            // Sections has a private setter, so this is the only list; callers fill it in place
            // and never replace it.
            Sections = new List<Section>();
        }

        /// <summary>
        /// Gets or sets the type of the file.
        /// </summary>
        /// <value>The type of the file.</value>
        public FileTypes FileType { get; set; }

        /// <summary>
        /// Gets the sections.
        /// </summary>
        /// <value>The sections.</value>
        public IList<Section> Sections { get; private set; }
    }
}
