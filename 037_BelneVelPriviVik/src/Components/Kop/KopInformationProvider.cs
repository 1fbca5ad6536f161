/*
 * Reads an option package file, a zip archive, into a KopInformation. Both public reading paths
 * check the path and read the common file properties first. A file that is not a zip is marked
 * invalid and returned at once. Otherwise the zip is opened, the metadata XML is read with the
 * version ini as a fallback, and an injected IKopFileInformationProvider fills in the rest.
 * GetInformation then builds the clipboard text, while the console path prints the dependencies
 * instead. The clipboard helpers nest in order: platform dependencies, then dependency blocks
 * without a label, then version lists. Each trims its trailing line breaks so the caller controls
 * the spacing.
 */
using JetBrains.Annotations;

namespace BelneVel.PriviVik.Components.Kop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using AtomsServices.FileInfoProvider;
    using Contracts;
    using CoreUtil.IO.Compression.Zip;
    using CoreUtil.Misc;
    using DataContracts;
    using Resources;
    using IO = System.IO;

    /// <summary>
    /// FileInfoProvider Implementation for reading a catalog file (*.kop).
    /// </summary>
    [UsedImplicitly]
    public class KopInformationProvider : IInformationProvider
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KopInformationProvider"/> class.
        /// </summary>
        public KopInformationProvider()
        {
            // The extension and registry name are fixed here and cannot change later, because
            // their setters are private.
            this.FileExtension = ".kop";
            this.RegistryToolName = "OptionPackage.kop";
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the file extension this provider is responsible for.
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
        /// Gets kop information
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Kop information</returns>
        public IInformation GetInformation(string filePath)
        {
            // The default filler is KopFileInformationProvider. The overload that takes the
            // interface lets callers supply another one.
            return this.GetInformation(filePath, new KopFileInformationProvider());
        }

        /// <summary>
        /// Gets kop information data console.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Kop information.</returns>
        public IInformation GetInformationConsole(string filePath)
        {
            // This yields a non-null result only for a file that is not a zip. For a readable zip
            // it prints to the console and returns null.
            return this.GetInformationCopyDependencies(filePath, new KopFileInformationProvider());

        }

        /// <summary>
        ///     Returns the information that should be displayed while loading the kop file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        ///     Given information.
        /// </returns>
        public IInformation GetLoadingInformation(string filePath)
        {
            // The file is not checked here. A null or empty path makes the FileInfo constructor
            // throw.
            var fileInfo = new IO.FileInfo(filePath);

            return new KopInformation
            {
                WindowTitle = string.Format("{0} {1}", fileInfo.Name, Resources.WindowTitle),
                FileInfo = fileInfo
            };
        }

        /// <summary>
        ///     Gets all file system related information from the given file.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="kopFileInformationProviderProvider"> object that provides the information from the kopfile. </param>
        /// <returns>
        /// Kop information.
        /// </returns>
        public IInformation GetInformation(string filePath, IKopFileInformationProvider kopFileInformationProviderProvider)
        {
            // A null or empty path gives null rather than an exception.
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // A path to a missing file also gives null.
            if (!IO.File.Exists(filePath))
            {
                return null;
            }

            var kopInformation = new KopInformation();

            // The common properties are read before the zip check, so an invalid file still
            // reports whatever this call fills.
            KopFileAccess.ReadCommonFileInfoProperties(filePath, kopInformation);

            // A file that is not a zip is flagged and returned before the zip is opened and before
            // FillClipboardText runs.
            if (!ZipFile.IsZipFile(filePath))
            {
                kopInformation.IsInvalidKopFile = true;
                return kopInformation;
            }

            // The zip is disposed when the block ends, so every read from the archive has to
            // happen inside it.
            using (var zip = ZipFile.Read(filePath))
            {
                // The version ini content is read into a list while the zip is open, even when the
                // metadata XML read succeeds and the list goes unused.
                var versionIniContent = KopFileAccess.GetVersionIniContent(zip).ToList();

                // The metadata XML is preferred. The version ini is read only when ReadMetaDataXml
                // returns false.
                if (!KopFileAccess.ReadMetaDataXml(zip, kopInformation))
                {
                    KopFileAccess.ReadVersionIni(versionIniContent, kopInformation);
                }

                // The injected filler runs last while the archive is still open, after the name
                // and version have been read.
                kopFileInformationProviderProvider.FillKopInformation(zip, kopInformation);
            }

            // The clipboard text is built after the zip is closed, from the filled information
            // object only.
            FillClipboardText(kopInformation);

            return kopInformation;
        }

        /// <summary>
        ///     Reads the given file and writes its dependencies to the console.
        /// </summary>
        /// <param name="filePath"> The file path. </param>
        /// <param name="kopFileInformationProviderProvider"> object that provides the information from the kopfile. </param>
        /// <returns>
        /// Kop information for an invalid kop file, otherwise null.
        /// </returns>
        public IInformation GetInformationCopyDependencies(string filePath,
            IKopFileInformationProvider kopFileInformationProviderProvider)
        {
            // The checks and reading steps below match GetInformation, so any change to the
            // reading order belongs in both methods.
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            if (!IO.File.Exists(filePath))
            {
                return null;
            }

            var kopInformation = new KopInformation();

            KopFileAccess.ReadCommonFileInfoProperties(filePath, kopInformation);

            if (!ZipFile.IsZipFile(filePath))
            {
                // This is the only path on which the method returns a non-null value.
                kopInformation.IsInvalidKopFile = true;
                return kopInformation;
            }

            using (var zip = ZipFile.Read(filePath))
            {
                var versionIniContent = KopFileAccess.GetVersionIniContent(zip).ToList();

                if (!KopFileAccess.ReadMetaDataXml(zip, kopInformation))
                {
                    KopFileAccess.ReadVersionIni(versionIniContent, kopInformation);
                }

                // The same filler step runs here, so the dependencies printed below are the ones
                // this filler sets.
                kopFileInformationProviderProvider.FillKopInformation(zip, kopInformation);
            }


            Console.WriteLine();
            // The path is rebuilt from the directory and file name, joined with a backslash.
            Console.WriteLine(" Path: " + kopInformation.FileInfo.DirectoryName + "\\" + kopInformation.FileInfo.Name);
            Console.WriteLine(" Name: " + kopInformation.Name + " " + kopInformation.Version);
            foreach (var kopFileInformationDependency in kopInformation.Dependencies)
            {
                // A dependency whose identifier equals this literal prints only that identifier,
                // with no separators and no version lines.
                if (kopFileInformationDependency.Identifier == "(lädt...)")
                {
                    Console.WriteLine(" Identifier: " + kopFileInformationDependency.Identifier);
                    continue;
                }

                Console.WriteLine("==============================================================================");
                Console.WriteLine(" Identifier: " + kopFileInformationDependency.Identifier);

                // For each supported version, the whole not-supported list is printed beneath it.
                // For example, supported [A, B] and not supported [C] print + A, - C, + B, - C.
                if (kopFileInformationDependency.SupportedVersions.Count != 0)
                {
                    foreach (var dependencySupportedVersion in kopFileInformationDependency.SupportedVersions)
                    {
                        Console.WriteLine();
                        Console.WriteLine(" + Supported version: " + dependencySupportedVersion);
                        if (kopFileInformationDependency.NotSupportedVersions.Count != 0)
                        {
                            foreach (var dependencyNotSupportedVersion in kopFileInformationDependency
                                .NotSupportedVersions)
                            {
                                Console.WriteLine(" - not Supported version: " + dependencyNotSupportedVersion);
                            }
                        }

                        Console.WriteLine();
                    }
                }
                else if (kopFileInformationDependency.NotSupportedVersions.Count != 0)
                {
                    // This branch runs only when there are no supported versions, so only the
                    // not-supported versions are printed, each with a blank line before and after
                    // it.
                    foreach (var dependencyNotSupportedVersion in kopFileInformationDependency.NotSupportedVersions)
                    {
                        Console.WriteLine();
                        Console.WriteLine(" - not Supported version: " + dependencyNotSupportedVersion);
                        if (kopFileInformationDependency.SupportedVersions.Count != 0)
                        {
                            foreach (var dependencySupportedVersion in kopFileInformationDependency.SupportedVersions)
                            {
                                Console.WriteLine(" + Supported version: " + dependencySupportedVersion);
                            }
                        }

                        Console.WriteLine();
                    }
                }

                // Each dependency other than those matching the literal is framed by a separator
                // line above and below.
                Console.WriteLine("==============================================================================");
            }

            Console.WriteLine();


            // A valid file always gets null here, after its dependencies have been printed.
            return null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the clipboard text.
        /// </summary>
        /// <param name="kopInformation">The kop information.</param>
        private static void FillClipboardText(KopInformation kopInformation)
        {
            // The lines follow a fixed order: the common file info, eleven labelled fields, the
            // dependencies, the platform dependencies, and then the invalid-file message if it
            // applies.
            var clipboardTextBuilder = new StringBuilder();

            clipboardTextBuilder.Append(FileInfoHelper.GetCommonFileInfo(kopInformation.FileInfo));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.OptionName, kopInformation.Name));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.OptionVersion, kopInformation.Version));

            try
            {
                // Any exception while getting the description of Type is caught. The description
                // of OptionType.Undefined is written instead.
                clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.OptionType,
                    kopInformation.Type.GetEnumDescription()));
            }
            catch (Exception)
            {
                clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.OptionType, OptionType.Undefined.GetEnumDescription()));
            }

            // string.Format writes a null value as an empty string, so fields that were never
            // filled give a label with nothing after it.
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.OptionSupportedKrcVersion, kopInformation.SupportedKrcVersions));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.Creator, kopInformation.Creator));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.Contact, kopInformation.Contact));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.OptionDate, kopInformation.Date));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.OptionCreatedWith, kopInformation.CreationTool));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.OptionLastChangeOnDate, kopInformation.LastChangeDate));
            clipboardTextBuilder.AppendLine(string.Format("{0} {1}", Resources.OptionLastChangeWith, kopInformation.LastChangeTool));

            // A blank line separates each dependency section from the lines before it.
            clipboardTextBuilder.AppendLine();
            clipboardTextBuilder.AppendLine(GetDependenciesClipboardText(kopInformation.Dependencies));

            clipboardTextBuilder.AppendLine();
            clipboardTextBuilder.AppendLine(GetPlatformDependenciesClipboardText(kopInformation.PlatformDependencies));

            // The message is added only when the flag was already set on the information passed
            // in.
            if (kopInformation.IsInvalidKopFile)
            {
                clipboardTextBuilder.AppendLine(Resources.InvalidKopFileMessage);
            }

            // CopyClipboardCommand enables copying only when this text is non-empty.
            kopInformation.ClipboardText = clipboardTextBuilder.ToString();
        }

        /// <summary>
        /// Gets the platform dependencies clipboard text.
        /// </summary>
        /// <param name="platformDependencies">The platform dependencies.</param>
        /// <returns>Plattform Dependencies Text.</returns>
        private static string GetPlatformDependenciesClipboardText(IEnumerable<KopFileInformationPlatformDependency> platformDependencies)
        {
            // The text is built as a header line, then for each platform its version line, its
            // dependency block and a blank line.
            var platformDependenciesBuilder = new StringBuilder();

            platformDependenciesBuilder.AppendLine(Resources.PlatformDependencies);

            foreach (var platformDependency in platformDependencies)
            {
                platformDependenciesBuilder.AppendLine(platformDependency.PlatformVersion);

                platformDependenciesBuilder.AppendLine(GetDependenciesClipboardTextWithoutLabel(platformDependency.Dependencies));
                platformDependenciesBuilder.AppendLine();
            }

            // TrimEnd removes every trailing carriage return and line feed, not just one line
            // break. With no platforms, the result is just the header.
            return platformDependenciesBuilder.ToString().TrimEnd(Environment.NewLine.ToCharArray());
        }

        /// <summary>
        /// Gets the dependencies clipboard text.
        /// </summary>
        /// <param name="dependencies">The dependencies.</param>
        /// <returns>Dependencies Text.</returns>
        private static string GetDependenciesClipboardText(IEnumerable<KopFileInformationDependency> dependencies)
        {
            var dependenciesClipboardText = new StringBuilder();

            dependenciesClipboardText.AppendLine(Resources.Dependencies);
            // The unlabelled block comes after the header. Trimming then removes the line break
            // after the block, or after the header when there are no dependencies.
            dependenciesClipboardText.AppendLine(GetDependenciesClipboardTextWithoutLabel(dependencies));

            return dependenciesClipboardText.ToString().TrimEnd(Environment.NewLine.ToCharArray());
        }

        /// <summary>
        /// Gets the dependencies clipboard text without label.
        /// </summary>
        /// <param name="dependencies">Dependencies.</param>
        /// <returns>Dependencies text.</returns>
        private static string GetDependenciesClipboardTextWithoutLabel(IEnumerable<KopFileInformationDependency> dependencies)
        {
            // Each dependency adds its identifier, an optional supported block and an optional
            // not-supported block, then a blank line. A null or empty version list skips its
            // block.
            var dependenciesClipboardss = new StringBuilder();

            foreach (var dependency in dependencies)
            {
                dependenciesClipboardss.AppendLine(dependency.Identifier);

                if (dependency.SupportedVersions != null && dependency.SupportedVersions.Any())
                {
                    dependenciesClipboardss.AppendLine(Resources.SupportedVersions);
                    dependenciesClipboardss.AppendLine(GetVersionString(dependency.SupportedVersions));
                }

                if (dependency.NotSupportedVersions != null && dependency.NotSupportedVersions.Any())
                {
                    dependenciesClipboardss.AppendLine(Resources.NotSupportedVersions);
                    dependenciesClipboardss.AppendLine(GetVersionString(dependency.NotSupportedVersions));
                }

                dependenciesClipboardss.AppendLine();
            }

            // All trailing line breaks are trimmed, so the blank line after the last dependency is
            // not included.
            return dependenciesClipboardss.ToString().TrimEnd(Environment.NewLine.ToCharArray());
        }

        /// <summary>
        /// Gets the version string.
        /// </summary>
        /// <param name="versions">Versions.</param>
        /// <returns>Text of version.</returns>
        private static string GetVersionString(IEnumerable<string> versions)
        {
            // The versions are written one per line. For example, ["1.0", "2.0"] becomes "1.0", a
            // line break, then "2.0".
            var dependencyVersionBuilder = new StringBuilder();

            foreach (var dependencyVersion in versions)
            {
                dependencyVersionBuilder.AppendLine( dependencyVersion);
            }

            // The trailing line break is trimmed, so the caller's AppendLine ends the list with
            // exactly one line break.
            return dependencyVersionBuilder.ToString().TrimEnd(Environment.NewLine.ToCharArray());
        }

        #endregion
    }
}
