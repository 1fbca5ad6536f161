/*
 * Reads a catalog file through an object store into an AfcInformation for display and copying.
 * GetLoadingInformation returns a placeholder carrying only the window title and file info; the
 * constructor's loading text fills every other field. GetInformation passes the current thread
 * culture to DoGetInformation, which opens the store and uses the first known catalog. It fills
 * each field with a resource fallback when the source value is empty. When there is no catalog, it
 * sets ContainsNoCatalogs and empties the fields instead. FillClipboardText runs last on both
 * paths and builds ClipboardText only from the fields that are already filled.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Syritia.Components;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.FileInfoProvider;
using BelneVel.PriviVik.Resources;

namespace BelneVel.PriviVik.Components.Afc
{
    using Syritia.ObjectStore;
    using CoreUtil.Misc;
    using IO = System.IO;

    /// <summary>
    /// FileInfo Provider Implementation for reading a catalog file (*.afc).
    /// </summary>
    [UsedImplicitly]
    public class AfcInformationProvider : IInformationProvider
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AfcInformationProvider"/> class.
        /// </summary>
        public AfcInformationProvider()
        {
            // Both values are set only here and have private setters, so they stay fixed for the
            // life of the provider.
            this.FileExtension = ".afc";
            this.RegistryToolName = "CatalogEditor.afc";
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the file extension this provider is responsible for.
        /// </summary>
        /// <value>
        /// The file extension.
        /// </value>
        public string FileExtension { get; private set; }

        /// <summary>
        ///     Gets the name of the registry tool.
        /// </summary>
        /// <value>
        /// The name of the registry tool.
        /// </value>
        public string RegistryToolName { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Get afc information overload
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        ///     Afc information
        /// </returns>
        public IInformation GetInformation(string filePath)
        {
            // The culture is used to format the creating-tool text and the modification dates.
            // DoGetInformation is internal, so another culture can be passed to it directly.
            return this.DoGetInformation(filePath, System.Threading.Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Returns the information that should be displayed while loading the afc file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        /// Given information.
        /// </returns>
        public IInformation GetLoadingInformation(string filePath)
        {
            // This does not check that the file exists. A null or empty path makes the FileInfo
            // constructor throw rather than return null.
            var fileInfo = new IO.FileInfo(filePath);

            // ClipboardText is left unset, so CopyClipboardCommand.CanExecute returns false for
            // this placeholder until the full information replaces it.
            return new AfcInformation
            {
                WindowTitle = string.Format("{0} {1}", fileInfo.Name, Resources.Resources.WindowTitle),
                FileInfo = fileInfo
            };
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Gets the information.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="cultureInfo">The information.</param>
        /// <returns>
        ///     information.
        /// </returns>
        internal IInformation DoGetInformation(string filePath, CultureInfo cultureInfo)
        {
            // A null or empty path gives null instead of an exception, so callers must handle a
            // null result.
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // A path to a missing file also gives null.
            if (!IO.File.Exists(filePath))
            {
                return null;
            }

            // The constructor sets the loading text in every string field and a single loading
            // entry in both lists. Any field that is not overwritten below keeps that text.
            var afcInformation = new AfcInformation();
            afcInformation.FileInfo = new IO.FileInfo(filePath);

            // The using block disposes the store on both exits, including the early return when
            // there is no catalog. GetInstalledOptions reads objectStore.Solution, so it must be
            // called inside this block.
            using (var objectStore = ObjectStoreProvider.GetObjectStore(afcInformation.FileInfo))
            {
                var information = SolutionInfoServiceAccess.GetSolutionInfo(objectStore);
                // Only the first known catalog is read. FirstOrDefault yields null when the
                // solution knows no catalogs.
                var catalog = SolutionMetadataManager.GetSolutionKnownCatalogs(information).FirstOrDefault();

                // The title is set before the branch, so both paths carry it; for a file named
                // A.afc it reads "A.afc " followed by the WindowTitle resource.
                afcInformation.WindowTitle = string.Format("{0} {1}", afcInformation.FileInfo.Name, Resources.Resources.WindowTitle);

                if (catalog == null)
                {
                    // The flag makes FillClipboardText append the no-catalogs line. The emptied
                    // fields make it skip the description, tool, modification and options lines,
                    // leaving empty name and version values.
                    afcInformation.ContainsNoCatalogs = true;
                    EmptyInformationProperties(afcInformation);
                    FillClipboardText(afcInformation);
                    return afcInformation;
                }

                afcInformation.Description = catalog.Description;
                // A null or empty catalog description is replaced by the resource text, so on this
                // path the clipboard always gets a description line.
                if (string.IsNullOrEmpty(afcInformation.Description))
                {
                    afcInformation.Description = Resources.Resources.NoDescriptionAvailable;
                }

                // An empty creating-tool result falls back to the same no-tool-information text
                // that the modification list uses.
                afcInformation.CreationTool = SolutionMetadataManager.GetCreatingToolInformation(information, cultureInfo);
                if (string.IsNullOrEmpty(afcInformation.CreationTool))
                {
                    afcInformation.CreationTool = Resources.Resources.NoToolInformationAvailable;
                }

                // This clears the loading entry added by the constructor; without it that entry
                // would stay at the front of the list.
                afcInformation.ModificationTools.Clear();

                // Modifications are sorted by DateTime in ascending order, so the oldest comes
                // first. Each one is then formatted with the given culture.
                var orderedModifications = SolutionMetadataManager.GetEditingToolModificationInformation(information)
                        .OrderBy(m => m.DateTime);
                var toolModifications = orderedModifications.Select(m => SolutionMetadataManager.FormatModificationToolDate(m, cultureInfo));

                foreach (var toolModification in toolModifications)
                {
                    afcInformation.ModificationTools.Add(toolModification);
                }

                // An empty result becomes a single fallback entry, so on this path the clipboard
                // always contains a modified-with line.
                if (!afcInformation.ModificationTools.Any())
                {
                    afcInformation.ModificationTools.Add(Resources.Resources.NoToolInformationAvailable);
                }

                afcInformation.Name = catalog.DisplayName;
                afcInformation.Version = catalog.Version.ToString();

                // Clearing removes the constructor's loading entry before the installed options
                // are added.
                afcInformation.Options.Clear();
                afcInformation.Options.AddRange(GetInstalledOptions(objectStore));
            }

            // This runs after the store is disposed, because it reads only the filled information
            // object.
            FillClipboardText(afcInformation);

            return afcInformation;
        }

        /// <summary>
        /// Empties the information properties.
        /// </summary>
        /// <param name="information">The information to empty.</param>
        private static void EmptyInformationProperties(AfcInformation information)
        {
            // Empty strings rather than nulls make FillClipboardText's IsNullOrEmpty checks skip
            // these fields. The cleared lists make its Any checks skip those lines.
            information.Description = string.Empty;
            information.Name = string.Empty;
            information.Version = string.Empty;
            information.Vendor = string.Empty;
            information.CreationTool = string.Empty;
            information.Options.Clear();
            information.ModificationTools.Clear();
        }

        /// <summary>
        /// Gets the installed options.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <returns>List of installed options</returns>
        private static IEnumerable<string> GetInstalledOptions(IObjectStore objectStore)
        {
            // Options are gathered from every catalog in the solution, not only from the first
            // catalog used for the name and version.
            var optionsList = new List<BelneVel.Atoms.Device.IOptionDescription>();

            foreach (var catalog in objectStore.Solution.Catalogs)
            {
                optionsList.AddRange(catalog.Value.Select<BelneVel.Atoms.Device.IOptionDescription>(true));
            }

            // When no catalog has any options, the result is a single resource entry, so Options
            // is never empty on the catalog path.
            if (optionsList.Any())
            {
                return FileInfoHelper.BuildOptionsNameAndVersion(optionsList);
            }

            return new List<string>
            {
                Resources.Resources.NoOptionAvailable
            };
        }

        /// <summary>
        /// Fills the clipboard text.
        /// </summary>
        /// <param name="information">The information.</param>
        private static void FillClipboardText(AfcInformation information)
        {
            // The common file info comes first, and the name and version lines are always written,
            // even when their values are empty. The remaining lines are added only when their
            // fields have content.
            var clipboardTextBuilder = new StringBuilder();

            clipboardTextBuilder.Append(FileInfoHelper.GetCommonFileInfo(information.FileInfo));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.Resources.CatalogName, information.Name));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.Resources.CatalogVersion, information.Version));

            if (!string.IsNullOrEmpty(information.Description))
            {
                clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.Resources.Description, information.Description));
            }

            if (!string.IsNullOrEmpty(information.CreationTool))
            {
                clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.Resources.CreatedWith, information.CreationTool));
            }

            if (information.ModificationTools.Any())
            {
                clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.Resources.ModifiedWith, string.Join(", ", information.ModificationTools)));
            }

            // This line is written only on the no-catalog path, because DoGetInformation sets the
            // flag only there.
            if (information.ContainsNoCatalogs)
            {
                clipboardTextBuilder.AppendLine(Resources.Resources.AfcContainsNoCatalogs);
            }
            

            // The options are joined with ", "; for example, the entries A and B become "A, B"
            // after the label.
            if (information.Options != null && information.Options.Any())
            {
                clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.Resources.OptionPackagesText,
                    string.Join(", ", information.Options.ToArray())));
            }
            
            // CopyClipboardCommand copies this text, and only when it is non-empty.
            information.ClipboardText = clipboardTextBuilder.ToString();
        }

        #endregion
    }
}
