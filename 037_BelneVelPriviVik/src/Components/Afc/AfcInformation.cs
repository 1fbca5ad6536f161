using JetBrains.Annotations;

namespace BelneVel.PriviVik.Components.Afc
{
    using System.Collections.Generic;
    using System.Windows;
    using AtomsServices.FileInfoProvider;

    /// <summary>
    ///     Afc information
    ///     content for info label
    /// </summary>
    public class AfcInformation : IInformation
    {
        /// <summary>
        /// Object containing all information for displaying afc info.
        /// </summary>
        public AfcInformation()
        {
            // Every text field starts with the loading text so the view shows a placeholder until
            // the file has been read.
            this.Name = Resources.Resources.Loading;
            this.Version = Resources.Resources.Loading;
            this.WindowTitle = Resources.Resources.Loading;
            this.Vendor = Resources.Resources.Loading;
            this.Description = Resources.Resources.Loading;
            this.CreationTool = Resources.Resources.Loading;
            // The lists start with a single loading entry, so the reader must clear them before
            // adding real values.
            this.Options = new List<string>
            {
                Resources.Resources.Loading
            };
            this.ModificationTools = new List<string>
            {
                Resources.Resources.Loading
            };
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the file contains no catalogs.
        /// </summary>
        /// <value>
        /// The contains no catalogs.
        /// </value>
        public bool ContainsNoCatalogs { get; set; }

        /// <summary>
        ///     Gets or sets the description.
        /// </summary>
        /// <value>
        ///     The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        ///     Gets or sets the file information.
        /// </summary>
        /// <value>
        ///     The file information.
        /// </value>
        public System.IO.FileInfo FileInfo { get; set; }

        /// <summary>
        ///     Gets or sets the name.
        /// </summary>
        /// <value>
        ///     The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the vendor.
        /// </summary>
        /// <value>
        ///     The vendor.
        /// </value>
        public string Vendor { get; set; }

        /// <summary>
        ///     Gets or sets the version.
        /// </summary>
        /// <value>
        ///     The version.
        /// </value>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the tool that has been used to create the file.
        /// </summary>
        /// <value>
        /// The creation tool.
        /// </value>
        public string CreationTool { get; internal set; }

        /// <summary>
        /// Gets or sets the tool that has been used to modify the file.
        /// </summary>
        /// <value>
        /// The modification tool.
        /// </value>
        public IList<string> ModificationTools { get; internal set; }

        /// <summary>
        /// Gets or sets the window title.
        /// </summary>
        /// <value>
        /// The window title.
        /// </value>
        public string WindowTitle { get; set; }

        /// <summary>
        ///     Gets or sets the clipboard text.
        /// </summary>
        /// <value>
        ///     The clipboard text.
        /// </value>
        public string ClipboardText { get; internal set; }

        /// <summary>
        /// Gets the options.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        public List<string> Options { get; private set; }
    }
}
