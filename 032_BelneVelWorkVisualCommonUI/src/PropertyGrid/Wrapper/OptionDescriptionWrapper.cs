/*
 * Presents an option package description in the property grid as strings, each falling back to
 * Resources.NotAvailable when its data is missing. Name and Version come straight from the
 * description, while Creator, Date and Size depend on the package archive on disk. ReadMetaData
 * looks for <packages dir>/<Identifier>/<Identifier>.kop and fills three cached fields: the
 * archive's byte size, its MetaData.xml and its krcsetup/version.ini. The lazy accessors run
 * ReadMetaData again while their field is still empty, so a missing archive or entry means a fresh
 * read on every access. Dates and sizes use the injected format provider, or the current UI
 * culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IniParser;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class OptionDescriptionWrapper : Wrapper<IOptionDescription>
    {
        /// <summary>
        /// Shared by all instances; null means the next read falls back to
        /// TheApplication.OptionPackagesPath.
        /// </summary>
        private static string optionPackageDirectory;
        private readonly IFormatProvider formatProvider;
        private readonly VersionRangeParser versionRangeParser;
        /// <summary>
        /// -1 means the archive has not been found yet; ReadMetaData sets it to the file length.
        /// </summary>
        private long bytesFileSize = -1;
        /// <summary>
        /// This field and versionIniFile stay null until ReadMetaData finds the archive and the
        /// matching entry inside it.
        /// </summary>
        private XmlDocument metaDataDocument;
        private IniFile versionIniFile;

        public OptionDescriptionWrapper(IOptionDescription originalObject) : base(originalObject)
        {
            versionRangeParser=new VersionRangeParser();
        }

        /// <summary>
        /// A null provider here behaves like the public constructor: formatting falls back to
        /// CultureInfo.CurrentUICulture.
        /// </summary>
        internal OptionDescriptionWrapper(IOptionDescription originalObject, IFormatProvider formatProvider)
            : this(originalObject)
        {
            this.formatProvider = formatProvider;
        }

        [Description("The name of the option.")]
        [Category("Details")]
        public string Name => OriginalObject.DisplayName;

        [Description("The version of the option.")]
        [Category("Details")]
        public string Version => OriginalObject.MinVersion != null ? OriginalObject.MinVersion.ToString(OriginalObject.MinVersion.Build < 0 ? 2 : 3) : Resources.NotAvailable;

        [Description("The KRC versions that is compatible with this option.")]
        [Category("Details")]
        public string SupportedKrcVersion
        {
            get
            {
                var dependencies = OriginalObject?.AllDependencies?.ToList();
                // The ?? chain moves on to KSS and then VSS only when no dependency identifier
                // contains the previous name; a KRC dependency with an empty version list stops
                // the chain and ends in NotAvailable below.
                var krcDependecies = GetDependenciesVersionsForIdentifier(dependencies, "KRC") ??
                                GetDependenciesVersionsForIdentifier(dependencies, "KSS") ??
                                GetDependenciesVersionsForIdentifier(dependencies, "VSS");

                if (krcDependecies == null || !krcDependecies.Any()) return Resources.NotAvailable;

                try
                {
                    // Only versions marked IsSupported are parsed into user-friendly ranges and
                    // joined with "; ", so if none is supported the result is an empty string. A
                    // parse failure in any of them is logged and yields NotAvailable.
                    return string.Join("; ", krcDependecies.Where(v => v.IsSupported)
                        .Select(x => versionRangeParser.ParseRange(x.Version).ToUserfriendlyString()));
                }
                catch(Exception e)
                {
                    DebugLogger.WriteError(e);
                }

                return Resources.NotAvailable;
                
            }
        }

        [Description("The creator of the option.")]
        [Category("Details")]
        public string Creator
        {
            get
            {
                // Reading MetaDataXmlDocument triggers ReadMetaData the first time; without the
                // archive or its MetaData.xml there is no document element.
                if (MetaDataXmlDocument?.DocumentElement == null) return Resources.NotAvailable;
                var customer = MetaDataXmlDocument.DocumentElement["Customer"];

                // check in option catalogue meta-data and overload organization if specifed
                return OriginalObject.GetDisplayedCreator(customer != null ? customer.InnerText : string.Empty, Resources.NotAvailable);
            }
        }

        [Description("The date of releasing this option.")]
        [Category("Details")]
        public string Date
        {
            get
            {
                // Options whose parent is a project object report no date; a null description or
                // parent skips this check.
                if (OriginalObject?.Parent != null && OriginalObject.Parent.IsProjectObject()) return Resources.NotAvailable;
                if (VersionIniFile == null) return Resources.NotAvailable;

                // In some versions the date are stored using the fomat "yyyyMMdd" and "ddMMyyyy"
                var dateString = VersionIniFile["Version"]["Date"];
                DateTime date;
                // yyyyMMdd is tried first, so an eight-digit string that is valid in both layouts
                // is read year first.
                if (DateTime.TryParseExact(dateString, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return date.ToString("d", formatProvider ?? CultureInfo.CurrentUICulture);
                }
                if (DateTime.TryParseExact(dateString, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return date.ToString("d", formatProvider ?? CultureInfo.CurrentUICulture);
                }

                return Resources.NotAvailable;
            }
        }

        [Description("The file size of this option to transfer later on KRC.")]
        [Category("Details")]
        public string Size
        {
            get
            {
                bool isProject = false;
                try
                {
                    // A Parent check that throws ArgumentNullException is treated as not being in
                    // a project, so the size is still looked up.
                    isProject = OriginalObject.Parent.IsProjectObject();
                }
                catch (ArgumentNullException)
                {
                    //Unsaved
                }
                if ( isProject ) return Resources.NotAvailable;

                // The archive is checked again on every read for as long as it has not been found.
                if (bytesFileSize < 0)
                {
                    ReadMetaData();
                }
                if (bytesFileSize < 0) return Resources.NotAvailable;
                // Decimal division keeps fractions: 1,572,864 bytes gives 1536 KB and 1.5 MB,
                // shown as "1.50 MB", and 2,048 bytes gives "2.0 KB". Both tests are strict, so
                // exactly 1,024 bytes falls through to "1,024 bytes" in an en-US culture.
                var kb = (decimal)bytesFileSize / 1024;
                var mb = kb / 1024;
                if (mb > 1) return string.Format(formatProvider ?? CultureInfo.CurrentUICulture, "{0:N2} MB", mb);
                if (kb > 1) return string.Format(formatProvider ?? CultureInfo.CurrentUICulture, "{0:N1} KB", kb);
                return string.Format(formatProvider ?? CultureInfo.CurrentUICulture, "{0:N0} bytes", bytesFileSize);
            }
        }

        internal static string OptionPackagesDirectory
        {
            get
            {
                // The first read caches the application's path; a value set here overrides it
                // until it is set back to null.
                return optionPackageDirectory ?? (optionPackageDirectory = TheApplication.OptionPackagesPath);
            }
            set
            {
                optionPackageDirectory = value;
            }
        }

        internal XmlDocument MetaDataXmlDocument
        {
            get
            {
                // ReadMetaData reloads all three cached values, not only the document.
                if (metaDataDocument == null)
                {
                    ReadMetaData();
                }
                return metaDataDocument;
            }
        }

        internal IniFile VersionIniFile
        {
            get
            {
                if (versionIniFile == null)
                {
                    ReadMetaData();
                }
                return versionIniFile;
            }
        }

        private static IDomainObjectList<IDependencyVersion> GetDependenciesVersionsForIdentifier(
            IEnumerable<IDependencyDescription> dependencies, string dependencyName)
        {
            if (dependencies == null)
                return null;

            // The match is a case-insensitive substring test; the first matching dependency in
            // list order is used, and null means none matched.
            var dependency = dependencies.FirstOrDefault(x => x.Identifier.Contains(dependencyName, StringComparison.OrdinalIgnoreCase));
            return dependency?.Versions;
        }

        private void ReadMetaData()
        {
            // Example: identifier X under packages directory D gives D/X/X.kop.
            var packageFilePath = Path.Combine(OptionPackagesDirectory, OriginalObject.Identifier, OriginalObject.Identifier + ".kop");

            var opFile = new FileInfo(packageFilePath);
            if (opFile.Exists)
            {
                bytesFileSize = opFile.Length;
            }
            else
            {
                // A missing archive leaves every cached field as it was, so the size stays -1 and
                // later reads try again.
                return;
            }

            using (var xmlStream = ZipExtended.ReadZipEntry(packageFilePath, "MetaData.xml"))
            {
                if (xmlStream != null)
                {
                    // With no XmlResolver, external references in the metadata are not fetched
                    // while loading.
                    metaDataDocument = new XmlDocument { XmlResolver = null };
                    metaDataDocument.Load(xmlStream);
                }
            }

            // A null stream means the entry is absent; versionIniFile then stays null and Date
            // shows NotAvailable.
            using (var versionIniStream = ZipExtended.ReadZipEntry(packageFilePath, @"krcsetup/version.ini"))
            {
                if (versionIniStream != null)
                {
                    versionIniFile = IniFile.FromStream(new IniFileReader(versionIniStream));
                }
            }
        }
    }
}
