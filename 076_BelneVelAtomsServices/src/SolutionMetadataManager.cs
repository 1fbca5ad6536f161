/*
 * Reads and writes metadata fields kept in a solution's extended info dictionary, keyed by the
 * PredefinedFields names, with each value XML-name-encoded on write and decoded on read. Typed
 * getters for version, pinning, identifier, preview image, catalogs and tool history parse those
 * strings, and several of them fall back to defaults on bad data. Writes through an ISolution
 * require it to be open, and the setters built on SetExtendedInfoField save at once. Tool history
 * is stored as newline-separated "tool$version$date" lines, and the creating tool as a
 * culture-formatted "date time - name (version)" string. Version bumping uses one static flag so
 * that a deployment bump is not followed by a second bump on the next save.
 */
namespace BelneVel.AtomsServices
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;

    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;

    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.Common.Configuration;
    using BelneVel.CoreUtil.Logging;

    public static class SolutionMetadataManager
    {
        #region Constants and Fields

        /// <summary>
        /// Fixed format used when writing editing-tool dates; ParseModificationInformationLine
        /// tries it first when reading them back.
        /// </summary>
        private const string DateTimeSerializationFormat = "yyyy-MM-dd HH:mm:ss";

        private const string WorkVisualToolName = "WorkVisual";

        /// <summary>
        /// Catalog keys that SetSolutionKnownCatalogs never adds to the stored catalog list.
        /// </summary>
        private static readonly IList<string> predefinedCatalogs = new List<string>
                                                                       {
                                                                           "clpcat",
                                                                           "prjcat"
                                                                       };

        /// <summary>
        /// This is static state and is true in the time from setting version before the save of the solution
        /// up to the update of the version. The purpose of it is to prevent automatically updating the version
        /// again because of saving (for deployment purposes the version is increased to the next minor version 
        /// and this should happen only once).
        /// </summary>
        private static bool doNotUpdate;

        #endregion

        #region Enums

        /// <summary>
        /// Metadata fields stored in the extended info of a solution.
        /// </summary>
        public enum PredefinedFields
        {
            SolutionPreviewImage,
            Version,
            PasswordHash,
            LocalDeviceId,
            IsPinned,
            PlatformVersion,
            ContainedCatalogs,
            CreatingToolVersion,
            EditingToolVersion,
            ProjectLeaseTime,
            DeployedDeviceIdentifier,
            DeviceId,
            LeaseTime,
            CreatorVersion,
            VkrcLeaseTime,
            RobotType,
            ControllerId,
            ProgramVersion,
            LastActivatedDevice,
            DateInitiated,
            GeneratedDateTime,
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The result is parsed lazily, so a malformed line throws only when enumeration reaches
        /// it, not at this call.
        /// </summary>
        public static IEnumerable<ModificationInformation> GetEditingToolModificationInformation(ISolutionInfo solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            return ParseModificationInformations(GetExtendedInfoField(solution, PredefinedFields.EditingToolVersion));
        }

        public static ModificationInformation GetWorkVisualEditingToolModificationInformation(ISolutionInfo solutionInfo)
        {
            // The tool name is matched without regard to case; the result is null when no
            // WorkVisual entry is stored.
            return
                GetEditingToolModificationInformation(solutionInfo).FirstOrDefault(
                    tool => string.Equals(tool.EditingTool, WorkVisualToolName, StringComparison.InvariantCultureIgnoreCase));
        }

        public static string GetCreatingToolInformation(ISolution solution, CultureInfo cultureInfo)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            ISolutionInfo solutionInfo = ((ISolutionInfoService)solution).GetMetadata();
            return GetCreatingToolInformation(solutionInfo, cultureInfo);
        }

        public static string GetCreatingToolInformation(ISolutionInfo solution, CultureInfo cultureInfo)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            string creatingTool = GetExtendedInfoField(solution, PredefinedFields.CreatingToolVersion);
            if (creatingTool == null)
            {
                return string.Empty;
            }

            // Example with stored "D T - Tool (1.0)": splitting on " - " and reversing gives "Tool
            // (1.0)" and "D T", joined as "Tool (1.0)D T"; the regex then turns both parentheses
            // into '$', giving "Tool $1.0$D T", the tool$version$date shape that
            // ParseModificationInformationLine expects.
            creatingTool = string.Concat(creatingTool.Split(new[] { " - " }, StringSplitOptions.None).Reverse().ToArray());
            creatingTool = Regex.Replace(creatingTool, @"[\(\)]", "$");
            ModificationInformation toolInfo = ParseModificationInformationLine(creatingTool);
            // If no parser recognised the stored date, the shown date is the current time, set by
            // the ModificationInformation constructor.
            return FormatModificationToolDate(toolInfo, cultureInfo);
        }

        public static IEnumerable<ModificationInformation> GetEditingToolModificationInformation(ISolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            return ParseModificationInformations(GetExtendedInfoField(solution, PredefinedFields.EditingToolVersion));
        }

        /// <summary>
        /// Gets the extended info field for specified solution.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="connectionString">The connection string to the solution.</param>
        /// <param name="field">The field to be obtained.</param>
        /// <returns>The extended info field value for specified solution.</returns>
        public static string GetExtendedInfoField(IObjectStore objectStore, string connectionString, PredefinedFields field)
        {
            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            // Metadata is looked up by connection string through the store's solution service
            // rather than taken from an ISolution instance.
            var solutionMetaData = ((ISolutionInfoService)objectStore.Solution).GetMetadata(connectionString);
            return GetExtendedInfoField(solutionMetaData, field);
        }

        /// <summary>
        /// Gets the extended info field for the solution described by the provided metadata.
        /// </summary>
        /// <param name="solutionMetaData">The metadata.</param>
        /// <param name="field">The field to be obtained.</param>
        /// <returns>The extended info field value for the solution described by the provided metadata.</returns>
        public static string GetExtendedInfoField(ISolutionInfo solutionMetaData, PredefinedFields field)
        {
            if (solutionMetaData == null)
            {
                throw new ArgumentNullException("solutionMetaData");
            }

            var extInfo = solutionMetaData.GetExtendedInfo();
            // Values are stored with XmlConvert.EncodeName, so escapes such as "_x0020_" are
            // turned back into their characters, here a space.
            return XmlConvert.DecodeName(extInfo[field.ToString()]);
        }

        public static string GetExtendedInfoField(ISolution solution, PredefinedFields field)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            return GetExtendedInfoField(((ISolutionInfoService)solution).GetMetadata(), field);
        }

        public static Image GetPreviewImage(ISolutionInfo solutionInfo)
        {
            if (solutionInfo == null)
            {
                throw new ArgumentNullException("solutionInfo");
            }

            // The field holds the JPEG bytes written by SetPreviewImage as Base64 text.
            string imageBase64 = GetExtendedInfoField(solutionInfo, PredefinedFields.SolutionPreviewImage);
            if (string.IsNullOrEmpty(imageBase64))
            {
                return null;
            }

            // Text that is not valid Base64 makes this throw FormatException, which is not caught
            // here.
            byte[] imageBytes = Convert.FromBase64String(imageBase64);
            using (var imageMs = new MemoryStream(imageBytes))
            using (var sourceImage = Image.FromStream(imageMs))
            {
                // The returned image is a copy, so it does not depend on the source stream,
                // which is disposed when this method returns.
                return new Bitmap(sourceImage);
            }
        }

        public static Guid GetSolutionIdentifier(ISolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            try
            {
                var info = ((ISolutionInfoService)solution).GetMetadata();
                string identifier = info.Identifier;
                // A missing identifier gives Guid.Empty; a malformed one makes the Guid
                // constructor throw, and the catch below turns that into Guid.Empty as well.
                return string.IsNullOrEmpty(identifier) ? Guid.Empty : new Guid(identifier);
            }
            catch (Exception)
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the solution identifier.
        /// </summary>
        /// <param name="solutionInfo">The solution info.</param>
        /// <returns>The solution identifier retrieved from the extended info</returns>
        public static Guid GetSolutionIdentifier(ISolutionInfo solutionInfo)
        {
            if (solutionInfo == null)
            {
                throw new ArgumentNullException("solutionInfo");
            }

            try
            {
                // Unlike the ISolution overload, no metadata lookup happens here; the identifier
                // comes straight from the passed info.
                string identifier = solutionInfo.Identifier;
                return string.IsNullOrEmpty(identifier) ? Guid.Empty : new Guid(identifier);
            }
            catch (Exception)
            {
                return Guid.Empty;
            }
        }

        public static bool GetSolutionIsPinned(ISolutionInfo solutionInfo)
        {
            if (solutionInfo == null)
            {
                throw new ArgumentNullException("solutionInfo");
            }

            try
            {
                bool isPinned;
                // Only text that bool.TryParse accepts as true, such as "True" in any letter case,
                // gives true; a missing, empty or unparsable value gives false.
                return bool.TryParse(GetExtendedInfoField(solutionInfo, PredefinedFields.IsPinned), out isPinned) && isPinned;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool GetSolutionIsPinned(ISolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            try
            {
                bool isPinned;
                return bool.TryParse(GetExtendedInfoField(solution, PredefinedFields.IsPinned), out isPinned) && isPinned;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the solution known catalogs.
        /// </summary>
        /// <param name="solutionInfo">The solution for which the catalogs should be obtained.</param>
        /// <returns>The catalogs known for the specified solution.</returns>
        public static IList<CatalogLabel> GetSolutionKnownCatalogs(ISolutionInfo solutionInfo)
        {
            if (solutionInfo == null)
            {
                throw new ArgumentNullException("solutionInfo");
            }

            string extInfoValue = null;
            try
            {
                // Only the read is guarded; a stored value that is not well-formed XML still
                // throws from GetCatalogsFromString below.
                extInfoValue = GetExtendedInfoField(solutionInfo, PredefinedFields.ContainedCatalogs);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            return GetCatalogsFromString(extInfoValue);
        }

        /// <summary>
        /// Gets the solution known catalogs.
        /// </summary>
        /// <param name="solution">The solution for which the catalogs should be obtained.</param>
        /// <returns>The catalogs known for the specified solution.</returns>
        public static IList<CatalogLabel> GetSolutionKnownCatalogs(ISolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            string extInfoValue = null;
            try
            {
                extInfoValue = GetExtendedInfoField(solution, PredefinedFields.ContainedCatalogs);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            return GetCatalogsFromString(extInfoValue);
        }

        public static Version GetSolutionVersion(ISolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            try
            {
                string versionString = GetExtendedInfoField(solution, PredefinedFields.Version);
                // The stored text must hold two to four dot-separated numbers; anything else
                // throws and is caught below, giving version 0.0. Example: "1.2" gives 1.2, "abc"
                // gives 0.0.
                return string.IsNullOrEmpty(versionString) ? new Version() : new Version(versionString);
            }
            catch (Exception)
            {
                return new Version();
            }
        }

        /// <summary>
        /// Gets the solution version.
        /// </summary>
        /// <param name="solutionInfo">The solution.</param>
        /// <returns>The version of the provided solution.</returns>
        public static Version GetSolutionVersion(ISolutionInfo solutionInfo)
        {
            if (solutionInfo == null)
            {
                throw new ArgumentNullException("solutionInfo");
            }

            try
            {
                string versionString = GetExtendedInfoField(solutionInfo, PredefinedFields.Version);
                return string.IsNullOrEmpty(versionString) ? new Version() : new Version(versionString);
            }
            catch (Exception)
            {
                return new Version();
            }
        }

        public static string FormatModificationToolDate(ModificationInformation modification, CultureInfo cultureInfo)
        {
            if (modification == null)
            {
                return string.Empty;
            }

            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            // Produces "D T - Tool (1.0)" with the culture's short date and short time, the same
            // shape that DoSetCreatingTool writes.
            return string.Format(
                "{0} {1} - {2} ({3})",
                modification.DateTime.ToString("d", cultureInfo),
                modification.DateTime.ToString("t", cultureInfo),
                modification.EditingTool,
                modification.Version);
        }

        /// <summary>
        /// Prepares the version for deployment.
        /// This will cause the next minor version to be assigned to the solution.
        /// </summary>
        /// <param name="solution">The solution.</param>
        public static void PrepareVersionForDeployment(ISolution solution)
        {
            // Deployment bump to the next minor version; see UpdateVersion for how it keeps the
            // following save from bumping again.
            UpdateVersion(solution, false, true);
        }
        
        public static void RemoveWorkVisualEditingTool(ISolution solution)
        {
            IEnumerable<ModificationInformation> editingTools = GetEditingToolModificationInformation(solution);
            StringBuilder editingToolsBuilder = new StringBuilder();
            foreach (ModificationInformation information in editingTools.Where(info => !string.Equals(info.EditingTool, WorkVisualToolName, StringComparison.InvariantCultureIgnoreCase)))
            {
                // Remaining entries are rewritten in the same "tool$version$date" form that
                // DoUpdateEditingToolVersion uses, keeping their order and their parsed dates.
                string line = string.Format(
                    "{0}${1}${2}",
                    information.EditingTool,
                    information.Version,
                    information.DateTime.ToString(DateTimeSerializationFormat));

                editingToolsBuilder.AppendLine(line);
            }

            // If WorkVisual was the only entry the text is empty, so SetExtendedInfoField removes
            // the field instead of storing it.
            SetExtendedInfoField(solution, PredefinedFields.EditingToolVersion, editingToolsBuilder.ToString(), true);
        }

        /// <summary>
        /// Resets the solution version to 1.0.0.0.
        /// </summary>
        /// <param name="solution">The solution.</param>
        public static void ResetVersion(ISolution solution)
        {
            SetExtendedInfoField(solution, PredefinedFields.Version, new Version(1, 0, 0, 0).ToString(), true);
            // Clearing the flag means the next save after a reset bumps the version normally, even
            // if a deployment bump was pending.
            doNotUpdate = false;
        }

        public static void SetCreatingTool(ISolution solution)
        {
            // Stamps the creating tool with the current time and the calling thread's culture, so
            // the stored date text depends on that culture.
            DoSetCreatingTool(solution, null, Thread.CurrentThread.CurrentCulture);
        }

        public static void SetExtendedInfoField(ISolution solution, PredefinedFields field, string fieldValue, bool save)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            // Writes are limited to the currently open solution; the read methods have no such
            // check.
            if (!solution.IsOpen)
            {
                throw new InvalidOperationException("Metadata can only be set for the currently opened solution.");
            }

            var solutionMetaData = ((ISolutionInfoService)solution).GetMetadata();
            SetExtendedInfoField(solutionMetaData, field, fieldValue, save);
        }

        /// <summary>
        /// Sets the extended info field.
        /// </summary>
        /// <param name="solutionMetaData">The solution meta data.</param>
        /// <param name="field">The field.</param>
        /// <param name="fieldValue">The field value.</param>
        /// <param name="save">if set to <c>true</c> save the changes to the solution metadata.</param>
        public static void SetExtendedInfoField(this ISolutionInfo solutionMetaData, PredefinedFields field, string fieldValue, bool save)
        {
            if (solutionMetaData == null)
            {
                throw new ArgumentNullException("solutionMetaData");
            }

            var extInfo = solutionMetaData.GetExtendedInfo();
            if (!string.IsNullOrEmpty(fieldValue))
            {
                // Non-empty values are stored XML-name-encoded, so a space becomes "_x0020_";
                // GetExtendedInfoField decodes them again.
                extInfo[field.ToString()] = XmlConvert.EncodeName(fieldValue);
            }
            else
            {
                // A null or empty value deletes the key, so later reads see the field as absent
                // rather than empty.
                extInfo.Remove(field.ToString());
            }

            // The edited dictionary is handed back before any save; with save false the change
            // waits for a later Save.
            solutionMetaData.SetExtendedInfo(extInfo);
            if (save)
            {
                solutionMetaData.Save();
            }
        }

        /// <summary>
        /// Sets the preview image.
        /// </summary>
        /// <param name="solution">The solution.</param>
        /// <param name="previewImage">The preview image.</param>
        public static void SetPreviewImage(ISolution solution, Image previewImage)
        {
            if (previewImage == null)
            {
                // A null image leaves the stored preview as it is rather than clearing it.
                return;
            }

            // The copy is encoded as JPEG into memory, and the Base64 of those bytes is stored and
            // saved at once.
            var image = new Bitmap(previewImage);
            using (var imageMs = new MemoryStream())
            {
                image.Save(imageMs, ImageFormat.Jpeg);
                 SetExtendedInfoField(solution, PredefinedFields.SolutionPreviewImage, Convert.ToBase64String(imageMs.ToArray()), true);
            }
        }

        /// <summary>
        /// Sets the solution is pinned.
        /// </summary>
        /// <param name="solution">The solution.</param>
        /// <param name="isPinned">if set to <c>true</c>, the is pinned field of the provided solution will be set to true. Otherwise it will be set to false.</param>
        public static void SetSolutionIsPinned(ISolution solution, bool isPinned)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            // bool.ToString writes "True" or "False", which GetSolutionIsPinned reads back.
            SetExtendedInfoField(solution, PredefinedFields.IsPinned, isPinned.ToString(), true);
        }

        public static void SetSolutionIsPinned(ISolutionInfo solutionInfo, bool isPinned)
        {
            if (solutionInfo == null)
            {
                throw new ArgumentNullException("solutionInfo");
            }

            SetExtendedInfoField(solutionInfo, PredefinedFields.IsPinned, isPinned.ToString(), true);
        }

        /// <summary>
        /// Sets the solution known catalogs.
        /// </summary>
        /// <param name="solution">The Solution in which the catalogs should be updated.</param>
        public static void SetSolutionKnownCatalogs(ISolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            // Starts from the stored list, so catalogs recorded earlier but not in
            // solution.Catalogs now are kept.
            IList<CatalogLabel> knownCatalogs = GetSolutionKnownCatalogs(solution);
            foreach (var catalog in solution.Catalogs)
            {
                // Display names are compared with the catalog key without regard to case; only the
                // first match is removed, and the catalog is added again below with its current
                // connection string and version.
                CatalogLabel catalogLabel = knownCatalogs.FirstOrDefault(x => x.DisplayName.Equals(catalog.Key, StringComparison.InvariantCultureIgnoreCase));
                if (catalogLabel != null)
                {
                    knownCatalogs.Remove(catalogLabel);
                }

                // Predefined catalogs and catalogs whose value is not an IDomainRoot drop out of
                // the list here, even if they were stored before, because their old entry was
                // removed above.
                if (!predefinedCatalogs.Contains(catalog.Key, StringComparer.InvariantCultureIgnoreCase))
                {
                    var domainRoot = catalog.Value as IDomainRoot;
                    if (domainRoot != null)
                    {
                        knownCatalogs.Add(new CatalogLabel(domainRoot.ConnectionString, catalog.Value.Version, catalog.Key));
                    }
                }
            }

            SetSolutionKnownCatalogs(solution, knownCatalogs);
        }

        /// <summary>
        /// Sets the solution known catalogs.
        /// </summary>
        /// <param name="solution">The Solution in which the catalogs should be updated.</param>
        /// <param name="solutionKnownCatalogs">The solution known catalogs.</param>
        public static void SetSolutionKnownCatalogs(ISolution solution, IEnumerable<CatalogLabel> solutionKnownCatalogs)
        {
            // Builds XML such as <Catalogs><Catalog version="1.0"
            // name="Lib">path</Catalog></Catalogs>, the shape GetCatalogsFromString reads.
            var builder = new XElement("Catalogs");

            // build XML string with Catalog nested tags
            foreach (var catalogLabel in solutionKnownCatalogs)
            {
                var singleCatalogNodeRoot = new XElement("Catalog");
                singleCatalogNodeRoot.SetValue(catalogLabel.Name);
                singleCatalogNodeRoot.SetAttributeValue("version", catalogLabel.Version);
                singleCatalogNodeRoot.SetAttributeValue("name", catalogLabel.DisplayName);
                builder.Add(singleCatalogNodeRoot);
            }

            // check whether there is a need to update the metadata
            string currentContainedCatalogs = GetExtendedInfoField(solution, PredefinedFields.ContainedCatalogs);
            // Comparing with the decoded stored text skips the write and the save when nothing
            // changed; the comparison is on exact text, so any textual difference causes a write.
            if (builder.ToString() != currentContainedCatalogs)
            {
                SetExtendedInfoField(solution, PredefinedFields.ContainedCatalogs, builder.ToString(), true);
            }
        }

        /// <summary>
        /// Updates the version after the solution has been saved.
        /// This should be called by the save functions of the editing tools.
        /// When calling this function, precautions should be taken to prevent multiple calls of this function
        /// (such as when a solution is being re-saved because references to other solutions are being updated).
        /// </summary>
        /// <param name="solution">The solution.</param>
        public static void UpdateVersionAfterSave(ISolution solution)
        {
            // Normal save bump that raises the build or revision unless a deployment bump just
            // happened; see UpdateVersion.
            UpdateVersion(solution, true, false);
        }
        
        public static void UpdateEditingToolVersion(ISolution solution)
        {
            // Records the running application as an editing tool with the current time.
            DoUpdateEditingToolVersion(solution, null);
        }
        #endregion

        #region Methods

        internal static void DoSetCreatingTool(ISolution solution, DateTime? dateTime, CultureInfo cultureInfo)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            // A null dateTime means the current local time.
            DateTime modificationDate = dateTime ?? DateTime.Now;
            // Date and time are written in the given culture's short formats, which is why
            // ParseModificationInformationLine has to try several formats to read them.
            string date = modificationDate.ToString("d", cultureInfo) + " " + modificationDate.ToString("t", cultureInfo);
            Tuple<string, string> appNameAndVersion = GetAppNameAndVersion();
            // Stored as "D T - Name (Version)", which GetCreatingToolInformation reorders into the
            // $-separated form before parsing.
            SetExtendedInfoField(
                solution,
                PredefinedFields.CreatingToolVersion,
                date + " - " + appNameAndVersion.Item1 + " (" + appNameAndVersion.Item2 + ")",
                true);
        }

        internal static void DoUpdateEditingToolVersion(ISolution solution, DateTime? dateTime)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            Tuple<string, string> appNameAndVersion = GetAppNameAndVersion();
            // A null dateTime makes the constructor use DateTime.Now.
            var toolInformation = new ModificationInformation(appNameAndVersion.Item1, appNameAndVersion.Item2, dateTime);

            List<ModificationInformation> tools = GetEditingToolModificationInformation(solution).ToList();
            // Tool names are matched here by ordinal, case-sensitive comparison, unlike the
            // WorkVisual lookups; an existing entry for this tool is replaced, and the new one
            // goes to the end of the list.
            ModificationInformation editingTool = tools.FirstOrDefault(i => i.EditingTool.Equals(toolInformation.EditingTool));
            if (editingTool != null)
            {
                tools.Remove(editingTool);
            }

            tools.Add(toolInformation);

            var builder = new StringBuilder();
            foreach (var information in tools)
            {
                // Each line is "Name$Version$yyyy-MM-dd HH:mm:ss", and AppendLine ends it with
                // Environment.NewLine, which is what ParseModificationInformations splits on.
                string line = information.EditingTool + "$" + information.Version + "$"
                              + information.DateTime.ToString(DateTimeSerializationFormat);
                builder.AppendLine(line);
            }

            SetExtendedInfoField(solution, PredefinedFields.EditingToolVersion, builder.ToString(), true);
        }

        /// <summary>
        /// Updates the version.
        /// </summary>
        /// <param name="solution">The solution.</param>
        /// <param name="save">if set to <c>true</c> the version will be updated after the solution is saved.</param>
        /// <param name="deploy">if set to <c>true</c> the version will be set for deployment.</param>
        internal static void UpdateVersion(ISolution solution, bool save, bool deploy)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }

            if (!solution.IsOpen)
            {
                throw new InvalidOperationException("Version can be modified only for the currently opened solution.");
            }

            string oldVersion = GetExtendedInfoField(solution, PredefinedFields.Version);

            Version newVersion;
            if (oldVersion == null)
            {
                newVersion = new Version(1, 0, 0, 0);
            }
            else
            {
                newVersion = new Version(oldVersion);
                if (deploy)
                {
                    newVersion = new Version(newVersion.Major, newVersion.Minor + 1, 0, 0);
                    doNotUpdate = true;
                }
                else if (save && !doNotUpdate)
                {
                    KRCInstallationType installationType = ApplicationEnvironment.Current.InstallationType;
                    newVersion = installationType == KRCInstallationType.Production
                                     ? new Version(newVersion.Major, newVersion.Minor, newVersion.Build + 1, 0)
                                     : new Version(newVersion.Major, newVersion.Minor, newVersion.Build, newVersion.Revision + 1);
                }
                else
                {
                    // Any call that neither deploys nor bumps, including a save while the flag is
                    // set, clears the flag, so only one save is skipped.
                    doNotUpdate = false;
                }
            }

            // The version is always written and saved, even when unchanged.
            SetExtendedInfoField(solution, PredefinedFields.Version, newVersion.ToString(), true);
        }

        internal static IEnumerable<ModificationInformation> ParseModificationInformations(string informations)
        {
            // Null or empty text yields an empty sequence.
            if (string.IsNullOrEmpty(informations))
            {
                yield break;
            }

            // The split uses Environment.NewLine to match AppendLine in the writers; empty pieces,
            // such as the one after the trailing newline, are dropped.
            string[] allInformations = informations.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in allInformations)
            {
                yield return ParseModificationInformationLine(line);
            }
        }

        private static ModificationInformation ParseModificationInformationLine(string line)
        {
            // Each line needs at least three '$'-separated parts (tool, version and date); tool
            // and version are trimmed, and the date is left as it is.
            string[] splitedLine = line.Split(new[] { '$' });
            string tool = splitedLine[0].Trim();
            string version = splitedLine[1].Trim();
            string dateField = splitedLine[2];
            var dateTime = DateTime.MinValue;
            var parsers = new List<Func<bool>>();
            // The lambdas write into the captured local dateTime, so a successful parser's result
            // is visible after the call; the exact invariant format is tried first.
            parsers.Add(() => DateTime.TryParseExact(dateField, DateTimeSerializationFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime));
            // Day-first formats come before month-first ones, so an ambiguous "03.04.yyyy HH:mm"
            // is read with 03 as the day.
            parsers.Add(() => DateTime.TryParseExact(dateField, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateTime));
            parsers.Add(() => DateTime.TryParseExact(dateField, "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateTime));
            parsers.Add(() => DateTime.TryParseExact(dateField, "MM.dd.yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateTime));
            parsers.Add(() => DateTime.TryParseExact(dateField, "MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateTime));
            // The last two fall back to general parsing, first with the invariant culture and then
            // with the current culture.
            parsers.Add(() => DateTime.TryParse(dateField, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dateTime));
            parsers.Add(() => DateTime.TryParse(dateField, out dateTime));
            foreach (Func<bool> func in parsers)
            {
                // A parse that yields DateTime.MinValue counts as a failure, so the later parsers
                // still get a try.
                if (func() && dateTime != DateTime.MinValue)
                {
                    return new ModificationInformation(tool, version, dateTime);
                }
            }

            // If no parser matches, the constructor stamps the entry with the current time.
            return new ModificationInformation(tool, version);
        }

        /// <summary>
        /// Gets the current application name and version.
        /// </summary>
        /// <returns>The name (first) and version (second) of the current application.</returns>
        private static Tuple<string, string> GetAppNameAndVersion()
        {
            // An embedding application, when one is named, is reported in place of this product.
            if (!string.IsNullOrWhiteSpace(TheApplication.EmbeddingApplication))
            {
                return new Tuple<string, string>(TheApplication.EmbeddingApplication, TheApplication.EmbeddingApplicationVersion);
            }
            // Otherwise the product name is paired with a fixed version string.
            return new Tuple<string, string>(TheApplication.ProductName, "V8.0.0_Build5117");
        }

        /// <summary>
        /// Gets the catalogs from string.
        /// </summary>
        /// <param name="catalogsString">The catalogs string.</param>
        /// <returns>CatalogsLabels with the labels parsed from the xml.</returns>
        private static IList<CatalogLabel> GetCatalogsFromString(string catalogsString)
        {
            if (string.IsNullOrEmpty(catalogsString))
            {
                return new List<CatalogLabel>();
            }

            var catalogsList = new List<CatalogLabel>(10);

            // A string that is not well-formed XML throws here; nothing in this method catches it.
            XElement catalogsDoc = XElement.Parse(catalogsString);

            foreach (XElement catalogElement in catalogsDoc.Elements("Catalog"))
            {
                try
                {
                    XAttribute attributeElement = catalogElement.Attribute("version");
                    // A missing version attribute gives 0.0; a malformed one throws, and the entry
                    // is logged and skipped.
                    var version = attributeElement != null ? new Version(attributeElement.Value) : new Version();
                    string catalogPath = catalogElement.Value;
                    attributeElement = catalogElement.Attribute("name");
                    // Without a name attribute, the file-name part of the stored path is used as
                    // the display name.
                    string catalogName = attributeElement != null ? attributeElement.Value : Path.GetFileName(catalogPath);

                    catalogsList.Add(new CatalogLabel(catalogPath, version, catalogName));
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex, "Error when processing entry: " + catalogElement);
                }
            }

            return catalogsList;
        }
        #endregion

        /// <summary>
        /// Read-only record of one tool entry, holding its name, version text and time as parsed
        /// from or written to the metadata.
        /// </summary>
        public class ModificationInformation
        {
            #region Constructors and Destructors
            public ModificationInformation(string editingTool, string version, DateTime? dateTime = null)
            {
                this.EditingTool = editingTool;
                this.Version = version;
                // A null time means the moment of construction, which is how absent or unparsable
                // dates become "now".
                this.DateTime = dateTime.HasValue ? dateTime.Value : System.DateTime.Now;
            }
            #endregion
            #region Properties
            public string EditingTool { get; private set; }

            public DateTime DateTime { get; private set; }

            public string Version { get; private set; }
            #endregion
        }
    }
}
