using LanviTix.WoVIntegration.Startup;

namespace LanviTix.WoVIntegration.VersionInfo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using Caliburn.Micro;
    using Landalia.Logging;
    using LanviTix.ApplicationCore;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    [ConditionalExport(ExportEnvironment.LanviTixular, typeof(IInfoServiceViewModel))]
    [Export(typeof(IVersionInfo))]
    [ExportMetadata("Order", 10)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class LandaliaVersionInfoViewModel : Screen, IInfoServiceViewModel, IVersionInfo
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<LandaliaVersionInfoViewModel>();

        /// <summary>
        /// Guards OnInitialize so base initialization and the file reads happen only once per
        /// instance.
        /// </summary>
        private bool initialized;

        private string originalLanviTixVersion;

        private IList<ProductInfoEntry> pies;

        private string wovVersion;

        /// <summary>
        /// Builds a new header on every read, using the localized caption and Id, so Localization
        /// must already be imported.
        /// </summary>
        public TelveVo.UX.Shared.IHeaderModel Header
        {
            get
            {
                return new HeaderModel(this.Localization.Value.GetText("InfoViewCaptionVersion"), "", this.Id);
            }
        }

        public TelveVo.Create3D.IHeaderModel Header2
        {
            get
            {
                return this.Header;
            }
        }

        public string Id
        {
            get
            {
                return "VersionDetail";
            }
        }

        public IList<string> ProductDetails { get; private set; }

        public string ProductName { get; private set; }

        public Version ProductVersion { get; private set; }

        /// <summary>
        /// Lets callers initialize without activating the screen; the flag makes repeated calls
        /// harmless.
        /// </summary>
        public void EnsureInitialized()
        {
            this.OnInitialize();
        }

        public Uri ApplicationLogoPngImage
        {
            get
            {
                return new Uri(IoC.Get<ICustomizationService>().GetImagePath("appIcon.png"), UriKind.RelativeOrAbsolute);
            }
        }

        [Import]
        public Lazy<ILocalizationService> Localization { get; protected set; }

        /// <summary>
        /// A version parsed from three parts has no revision, so "1.2.3" gives "-1".
        /// </summary>
        public string ProductBuild
        {
            get
            {
                return this.ProductVersion.Revision.ToString();
            }
        }

        public string ProductNameAnd3DigitVersion
        {
            get
            {
                return this.ProductName + " " + this.ProductVersion.ToString(3);
            }
        }

        /// <summary>
        /// Loads the product information entries on first access and reuses them afterwards.
        /// </summary>
        private IList<ProductInfoEntry> TelveVoAssemblies
        {
            get
            {
                return this.pies ?? (this.pies = ProductInfo.Value.GetProductInformation().Pies);
            }
        }

        /// <summary>
        /// Writes a plain-text report: user domain, date, product name and version, the
        /// ProductDetails lines, setup and integrated versions, OS name and bitness, then one line
        /// per product info entry.
        /// </summary>
        public void CopyInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("User Domain {0}", Environment.UserDomainName);
            sb.Append(Environment.NewLine);
            sb.AppendLine(string.Format("Date {0}", DateTime.Today));
            sb.Append(Environment.NewLine);
            sb.AppendLine("--------------------------------------------------------------------------------------------------------");
            sb.Append(Environment.NewLine);
            sb.AppendLine(string.Format("{0} {1}", this.ProductName, this.ProductVersion));
            this.ProductDetails.ForEach(delegate (string t) { sb.AppendLine(t); });
            sb.AppendLine("Original setup: " + this.originalLanviTixVersion);
            sb.AppendLine("Integrated WorkVisual: " + this.wovVersion);
            sb.Append(Environment.NewLine);
            sb.AppendFormat("OS Name : {0}", Environment.OSVersion);
            sb.Append(Environment.NewLine);
            sb.AppendLine(Environment.Is64BitOperatingSystem ? "System Type : 64 Bit Operating System" : "System Type : 32 Bit Operating System");
            sb.Append(Environment.NewLine);
            sb.AppendLine("--------------------------------------------------------------------------------------------------------");
            sb.Append(Environment.NewLine);
            // Every entry must be a ProductDetailInfoEntry for these casts; this loop runs outside
            // the try block below.
            foreach (ProductInfoEntry productInfoEntry in this.TelveVoAssemblies)
            {
                sb.AppendFormat(
                    "{0} - Product Version: {1}, Assembly Version: {2}",
                    productInfoEntry.Name,
                    ((ProductDetailInfoEntry)productInfoEntry).ProductVersion,
                    ((ProductDetailInfoEntry)productInfoEntry).AssemblyVersion);
                sb.AppendLine();
            }

            // Clipboard failures are logged instead of thrown.
            try
            {
                Clipboard.SetText(sb.ToString());
            }
            catch (Exception exception)
            {
                Logger.Error("Error when copying the version information to clipboard.", exception);
            }
        }

        public void DxDiag()
        {
            StartProcess("dxdiag.exe");
        }

        public void SystemInfo()
        {
            StartProcess("msinfo32.exe");
        }

        /// <summary>
        /// The flag is set before the file reads, so if buildinfo.txt throws, later calls do not
        /// retry.
        /// </summary>
        protected override void OnInitialize()
        {
            if (this.initialized)
            {
                return;
            }

            this.initialized = true;

            base.OnInitialize();

            this.FillInfoFromBuildInfo();

            this.ProductDetails = this.InitializeProductDetails();
        }

        /// <summary>
        /// A lazy iterator. The header line is yielded only just before the first usable entry, so
        /// it is absent when every file is skipped. Each entry looks like "    name, V8.7.2,
        /// description".
        /// </summary>
        private static IEnumerable<string> GetRcsVersionsInfo()
        {
            // Directory.GetFiles throws if this folder does not exist, so a missing folder lists
            // nothing.
            string rcsLandaliaDirLocation = Path.Combine(PathUtility.BaseDirectory, "RCS", "LANDALIA");
            bool headerStringReturned = false;
            if (!Directory.Exists(rcsLandaliaDirLocation))
            {
                yield break;
            }

            foreach (string landaliaRcsExeFile in Directory.GetFiles(path: rcsLandaliaDirLocation, searchPattern: "LANDALIA_KRCctrl.exe", searchOption: SearchOption.AllDirectories))
            {
                // compute file version info
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(landaliaRcsExeFile); // prefer using product version rather than file version
                string version = fileVersionInfo.ProductVersion;
                if (string.IsNullOrWhiteSpace(version))
                {
                    // Without a product version, a file whose major file version is 0 is skipped;
                    // otherwise major.minor.build is used, for example 8.7.2.
                    if (fileVersionInfo.FileMajorPart == 0)
                    {
                        continue; // skip this non-functional file
                    }

                    version = $"{fileVersionInfo.FileMajorPart}.{fileVersionInfo.FileMinorPart}.{fileVersionInfo.FileBuildPart}";
                }

                // return header string if not done so before and if version info is available
                if (!headerStringReturned)
                {
                    yield return "RCS module installations";
                    headerStringReturned = true;
                }

                string productName = !string.IsNullOrWhiteSpace(fileVersionInfo.ProductName)
                    ? fileVersionInfo.ProductName
                    : landaliaRcsExeFile.Substring(startIndex: rcsLandaliaDirLocation.Length + 1);

                string assemblyMetaDescription = string.IsNullOrWhiteSpace(fileVersionInfo.FileDescription)
                    ? string.Empty
                    : $", {fileVersionInfo.FileDescription}";

                yield return $"    {productName}, V{version}{assemblyMetaDescription}";
            }
        }

        /// <summary>
        /// Starts the named system tool; failures such as a missing executable are logged, not
        /// thrown.
        /// </summary>
        private static void StartProcess(string processName)
        {
            try
            {
                Process.Start(processName);
            }
            catch (Exception exception)
            {
                Logger.Error($"Error while trying to launch process with name: '{processName}'.", exception);
            }
        }

        /// <summary>
        /// Each prefix is matched separately, and a repeated prefix overwrites the earlier value.
        /// Version.Parse throws on a malformed third token. Without a Setup Build line,
        /// ProductVersion stays null.
        /// </summary>
        private void FillInfoFromBuildInfo()
        {
            foreach (string buildInfo in File.ReadAllLines(Path.Combine(PathUtility.BaseDirectory, "buildinfo.txt")))
            {
                if (buildInfo.StartsWith("Setup Build: "))
                {
                    this.ProductVersion = Version.Parse(buildInfo.Split(' ')[2]);
                }
                else if (buildInfo.StartsWith("ProductName: "))
                {
                    this.ProductName = buildInfo.Substring("ProductName: ".Length);
                }
                else if (buildInfo.StartsWith("LanviTix Version: "))
                {
                    this.originalLanviTixVersion = buildInfo.Substring("LanviTix Version: ".Length);
                }
                else if (buildInfo.StartsWith("WorkVisual Version: "))
                {
                    // Every occurrence of the fixed substring is removed from the value.
                    this.wovVersion = buildInfo.Substring("WorkVisual Version: ".Length).Replace("Pink", string.Empty);
                }
            }
        }

        private IList<string> InitializeProductDetails()
        {
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            var info = new List<string> { this.Localization.Value.GetText("ProductInfoCaptionProductVersion") + ": " + fileVersionInfo.ProductVersion, fileVersionInfo.LegalCopyright };

            info.AddRange(GetRcsVersionsInfo());

            return info;
        }
    }
}
