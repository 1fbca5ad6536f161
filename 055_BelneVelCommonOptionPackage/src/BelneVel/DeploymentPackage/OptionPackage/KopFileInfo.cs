using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Regular implementation of file information for kop files.
    /// </summary>
    public class KopFileInfo : IKopFileInfo
    {
        #region Fields
        /// <summary>
        /// Dependencies of this kop.
        /// </summary>
        private ReadOnlyCollection<Dependency> dependencies;

        /// <summary>
        /// Cached on first read like the dependencies field, holding only the entries whose type is
        /// Option.
        /// </summary>
        private ReadOnlyCollection<Dependency> optionDependencies;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor setting the file with its metadata information. 
        /// </summary>
        /// <param name="metaData">Option meta data of this file.</param>
        /// <param name="path">Full file path of this factory file.</param>
        public KopFileInfo(OptionData metaData, string path)
        {
            // The metadata is kept as given; the properties below that read it return an empty
            // string or null when it is null.
            Metadata = metaData;
            FullFileName = path;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the dependencies of the option (dependency to autonomous machine and to other options).
        /// </summary>
        /// <value>
        /// The dependencies.
        /// </value>
        public ReadOnlyCollection<Dependency> Dependencies
        {
            get
            {
                // Built once from the metadata list and then reused, so later changes to the
                // metadata's dependency list are not reflected here.
                if (this.dependencies == null)
                {
                    this.dependencies = new ReadOnlyCollection<Dependency>(this.Metadata.Dependencies);
                }
                return this.dependencies;
            }
        }

        /// <summary>
        /// Gets all option dependencies of this factory.
        /// </summary>
        public ReadOnlyCollection<Dependency> OptionDependencies
        {
            get
            {
                if (this.optionDependencies == null)
                {
                    // Filtered into a separate list, so this collection is a snapshot of the
                    // option-type dependencies at the time of the first read.
                    this.optionDependencies = new ReadOnlyCollection<Dependency>(
                        this.Metadata.Dependencies.Where(d => d.DependencyType == DependencyType.Option)
                        .ToList());
                }
                return this.optionDependencies;
            }
        }

        /// <summary>
        /// Gets the display name of the factory file.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (Metadata == null)
                {
                    return string.Empty;
                }
                return Metadata.DisplayName;
            }
        }

        /// <summary>
        /// Gets the name of the factory file.
        /// </summary>
        public string FileName
        {
            get
            {
                // The file name without its extension, taken from the full path given to the
                // constructor.
                return this.FullFileName.GetNameWithoutExtension();
            }
        }

        /// <summary>
        /// Gets the meta data of the factory file.
        /// </summary>
        public OptionData Metadata { get; private set; }

        /// <summary>
        /// Gets the internal name of the factory file.
        /// </summary>
        public string Name
        {
            get
            {
                if (this.Metadata == null)
                {
                    return string.Empty;
                }
                return this.Metadata.Name;
            }
        }

        /// <summary>
        /// Gets the full name of the factory file.
        /// </summary>
        public string FullFileName { get; private set; }

        /// <summary>
        /// Gets the version of the factory file.
        /// </summary>
        public Version Version
        {
            get
            {
                // Both the metadata and its version may be null; either case yields a null version
                // rather than an exception.
                if (Metadata != null && Metadata.Version != null)
                {
                    return Metadata.Version.ToSystemVersion();
                }
                return null;
            }
        }
        #endregion
    }
}
