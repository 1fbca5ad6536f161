using System;
using System.Linq;
using System.Xml;
using BelneVel.CoreUtil.ExtensionMethods;
using ILoader = BelneVel.MadaConfiguration.Interfaces.IMadaFileLoader;
using System.Xml.Linq;
using System.IO;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// Represents the MMAxisAdapter.xml file.
    /// </summary>
    public class MMAxisAdapterFile : XmlMadaFile
    {
        #region Fields

        private const string filePath = "Config:\\User\\Common\\Mada\\MMAxisAdapter.xml";

        private MMAxisAdapterAxesElement axesAdapted;

        #endregion //Fields

        #region Intialization / Dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="MMAxisAdapterFile"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="loader">The loader.</param>
        public MMAxisAdapterFile(string path, ILoader loader)
            : base(path, loader)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MMAxisAdapterFile"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="loader">The loader.</param>
        public MMAxisAdapterFile(string path, Stream stream, ILoader loader)
            : base(path, stream, loader)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MMAxisAdapterFile"/> class.
        /// </summary>
        /// <param name="version">The version of the file.</param>
        internal MMAxisAdapterFile(VersionElement version)
            : base(version)
        {
            // Builds a new, empty file holding only the version and an empty Axes element.
            XElement rootNode = CreateRootElement("MMAxisAdapter", filePath, "MMAxisAdapter.xsd");
            rootNode.Add(version.ToXElement());
            rootNode.Add(new XElement("Axes"));

            this.Document = new XDocument(rootNode);
        }
        #endregion //Intialization / Dispose

        #region Properties

        /// <summary>
        /// Gets the axes.
        /// </summary>
        /// <value>
        /// The axes.
        /// </value>
        public MMAxisAdapterAxesElement Axes
        {
            get
            {
                // Checked on every access, before the cache, so an older file always throws even
                // if Axes exists in it.
                if (KrcVersion < new Version(8, 3, 0))
                {
                    throw new XmlException("The MMAxisAdapter.Axes element is only supported from version 8.3 and above.");
                }

                if (axesAdapted == null)
                {
                    // Takes the first Axes element anywhere in the document. It is null when there
                    // is none, in which case the getter returns null and nothing is cached.
                    XElement axesNode = Document.Descendants("Axes").FirstOrDefault();

                    if (axesNode != null)
                    {
                        axesAdapted = new MMAxisAdapterAxesElement(axesNode);
                    }
                }

                return axesAdapted;
            }
        }
        #endregion //Properties

        #region Methods

        public override XDocument CreateDocument()
        {
            XElement rootNode = CreateRootElement("MMAxisAdapter", filePath, "MMAxisAdapter.xsd");
            rootNode.Add(Version.ToXElement());
            // This needs a version of 8.3 or later and an existing Axes element; otherwise Axes
            // throws or is null.
            rootNode.Add(this.Axes.ToXElement());

            return new XDocument(rootNode);
        }

        /// <summary>
        /// Finds a drive for the given axis.
        /// </summary>
        /// <param name="axisIndex">Index of the axis.</param>
        /// <returns>The drive or slave for the given axis.</returns>
        public IHaveSlaves FindDrive(int axisIndex)
        {
            // Top-level axes are matched first; slaves are searched only when no axis has this ID.
            MMAxisAdapterAxisElement drive = Axes.Axis.FirstOrDefault(x => x.ID.Equals(axisIndex));

            if (drive == null)
            {
                foreach (MMAxisAdapterAxisElement axisNode in Axes.Axis)
                {
                    IHaveSlaves slave = axisNode.FindSlave(axisIndex);

                    if (slave != null)
                    {
                        return slave;
                    }
                }
            }

            // Reached with null when neither an axis nor any slave matches.
            return drive;
        }
        #endregion //Methods
    }
}
