/*
 * Binds the project generator window to a ProjectGeneratorConfiguration and a
 * ProjectGeneratorModel. The constructor copies every setting from the configuration into fields;
 * setters change only these fields, and SaveConfiguration copies them back and stores them. The
 * model receives this view model and the dispatcher of the constructing thread. Generate uses the
 * model's own execute and can-execute methods; Calculate barcodes passes the ATD and BSI paths
 * once the ATD folder exists. BarCode and TargetIp are checked as typed, through the derived
 * ValidBarCode, BarCodeInvalid and ValidIpAddress.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Input;
using System.Windows.Threading;
using Syritia.Components;
using BelneVel.CoreUtil.Windows;
using BelneVel.ProjectGenerator.Parser;
using BelneVel.RuntimeTools.Common;

namespace BelneVel.RuntimeTools.ProjectGenerator
{
    /// <summary>
    ///   View model of the project generator window: the generator settings (taken from and saved to the
    ///   <see cref="ProjectGeneratorConfiguration" />), the entered barcode and target address checked as
    ///   typed, the barcodes found in the ATD/BSI folders, the output text and the progress of a run.
    /// </summary>
    public class ProjectGeneratorViewmodel : NotifyPropertyChanged
    {
        /// <summary>
        /// Read in the constructor and written only by SaveConfiguration; edits reach it only
        /// through that call.
        /// </summary>
        private readonly ProjectGeneratorConfiguration configuration;
        private readonly ProjectGeneratorModel model;

        private string projectName;
        private string barCode;
        private string configFile;
        private string catalogPath;
        private string logPath;
        private string atdPath;
        private string bsiPath;
        private string targetIp;
        private bool forceSave;
        private bool suppressCodeGen;
        private bool suppressExport;
        private bool suppressSafety;
        private bool suppressVerify;
        private bool forceCatalogScan;
        /// <summary>
        /// Starts empty and never becomes null, because the OutputText setter maps null to an empty
        /// string.
        /// </summary>
        private string outputText = string.Empty;
        private bool progressBarEnabled;
        private int progressBarValue;

        public ProjectGeneratorViewmodel(ISyritiaComponentFramework componentFramework, ProjectGeneratorConfiguration configuration)
        {
            // componentFramework is only passed on to the model, but it is checked here so that a
            // null fails before any field is filled.
            if (componentFramework == null)
            {
                throw new ArgumentNullException(nameof(componentFramework));
            }

            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            this.projectName = configuration.ProjectName;
            this.barCode = configuration.BarCode;
            this.configFile = configuration.ConfigFile;
            this.catalogPath = configuration.CatalogPath;
            this.logPath = configuration.LogPath;
            this.atdPath = configuration.AtdPath;
            this.bsiPath = configuration.BsiPath;
            this.targetIp = configuration.TargetIp;
            this.forceSave = configuration.ForceSaveProject;
            this.suppressCodeGen = configuration.SuppressCodeGen;
            this.suppressExport = configuration.SuppressExportResult;
            this.suppressSafety = configuration.SuppressSafety;
            this.suppressVerify = configuration.SuppressVerify;
            this.forceCatalogScan = configuration.ForceCatalogScan;

            // Dispatcher.CurrentDispatcher is the dispatcher of the thread running this
            // constructor, created for that thread if it has none; that is the one the model
            // receives.
            this.model = new ProjectGeneratorModel(this, componentFramework, Dispatcher.CurrentDispatcher);
            this.GenerateCommand = new RelayCommand(this.model.ExecuteGenerate, this.model.CanExecuteGenerate);
            // The can-execute test reads AtdPath when it is queried, so the command turns on only
            // once AtdPath names an existing folder; BsiPath is not checked here.
            this.CalculateBarcodesCommand = new RelayCommand(
                o => this.model.CalculateBarcodes(this.AtdPath, this.BsiPath),
                o => !string.IsNullOrEmpty(this.AtdPath) && System.IO.Directory.Exists(this.AtdPath));
        }

        /// <summary>The barcodes found in the ATD folder (at most 20).</summary>
        public ObservableCollection<BarcodeParameter> BarCodes { get; } = new ObservableCollection<BarcodeParameter>();

        public ICommand GenerateCommand { get; }

        public ICommand CalculateBarcodesCommand { get; }

        public string ProjectName
        {
            get { return this.projectName; }
            set { this.Set(ref this.projectName, value, nameof(this.ProjectName)); }
        }

        /// <summary>The barcode as typed; see <see cref="ValidBarCode" /> and <see cref="BarCodeInvalid" />.</summary>
        public string BarCode
        {
            get { return this.barCode; }
            set
            {
                // Set returns false for an unchanged value, so the derived properties are raised
                // only on a real change.
                if (this.Set(ref this.barCode, value, nameof(this.BarCode)))
                {
                    this.FirePropertyChanged(nameof(this.ValidBarCode), nameof(this.BarCodeInvalid));
                }
            }
        }

        /// <summary>The entered barcode when it parses as a cabinet barcode; otherwise null.</summary>
        public string ValidBarCode
        {
            get
            {
                // Null, empty or whitespace-only input gives null without calling the parser.
                if (string.IsNullOrWhiteSpace(this.barCode))
                {
                    return null;
                }

                try
                {
                    // The text is trimmed before parsing and the trimmed text is returned, so ' X
                    // ' that parses yields 'X'; a null result from the parser also gives null.
                    return BarcodeParser.Parse(this.barCode.Trim()) != null ? this.barCode.Trim() : null;
                }
                catch (ArgumentException)
                {
                    // Only ArgumentException and the types derived from it are caught here; other
                    // exceptions from the parser propagate out of the getter.
                    return null;
                }
            }
        }

        /// <summary>True when a barcode was entered that does not parse.</summary>
        public bool BarCodeInvalid => !string.IsNullOrWhiteSpace(this.barCode) && this.ValidBarCode == null;

        public string ConfigFile
        {
            get { return this.configFile; }
            set { this.Set(ref this.configFile, value, nameof(this.ConfigFile)); }
        }

        public string CatalogPath
        {
            get { return this.catalogPath; }
            set { this.Set(ref this.catalogPath, value, nameof(this.CatalogPath)); }
        }

        public string LogPath
        {
            get { return this.logPath; }
            set { this.Set(ref this.logPath, value, nameof(this.LogPath)); }
        }

        public string AtdPath
        {
            get { return this.atdPath; }
            set { this.Set(ref this.atdPath, value, nameof(this.AtdPath)); }
        }

        public string BsiPath
        {
            get { return this.bsiPath; }
            set { this.Set(ref this.bsiPath, value, nameof(this.BsiPath)); }
        }

        /// <summary>The target controller address as typed; see <see cref="ValidIpAddress" />.</summary>
        public string TargetIp
        {
            get { return this.targetIp; }
            set
            {
                // Only a real change raises ValidIpAddress as well.
                if (this.Set(ref this.targetIp, value, nameof(this.TargetIp)))
                {
                    this.FirePropertyChanged(nameof(this.ValidIpAddress));
                }
            }
        }

        /// <summary>The target address when it is an IPv4 address in dotted form; otherwise null (no deployment).</summary>
        public string ValidIpAddress
        {
            get
            {
                // Surrounding whitespace is ignored; null or blank input gives null.
                var text = this.targetIp?.Trim();
                IPAddress address;
                return !string.IsNullOrEmpty(text) && text.Split('.').Length == 4 && IPAddress.TryParse(text, out address)
                           ? address.ToString()
                           : null;
            }
        }

        public bool ForceSave
        {
            get { return this.forceSave; }
            set { this.Set(ref this.forceSave, value, nameof(this.ForceSave)); }
        }

        public bool SuppressCodeGen
        {
            get { return this.suppressCodeGen; }
            set { this.Set(ref this.suppressCodeGen, value, nameof(this.SuppressCodeGen)); }
        }

        public bool SuppressExport
        {
            get { return this.suppressExport; }
            set { this.Set(ref this.suppressExport, value, nameof(this.SuppressExport)); }
        }

        public bool SuppressSafety
        {
            get { return this.suppressSafety; }
            set { this.Set(ref this.suppressSafety, value, nameof(this.SuppressSafety)); }
        }

        public bool SuppressVerify
        {
            get { return this.suppressVerify; }
            set { this.Set(ref this.suppressVerify, value, nameof(this.SuppressVerify)); }
        }

        public bool ForceCatalogScan
        {
            get { return this.forceCatalogScan; }
            set { this.Set(ref this.forceCatalogScan, value, nameof(this.ForceCatalogScan)); }
        }

        public string OutputText
        {
            get { return this.outputText; }
            set { this.Set(ref this.outputText, value ?? string.Empty, nameof(this.OutputText)); }
        }

        public bool ProgressBarEnabled
        {
            get { return this.progressBarEnabled; }
            set { this.Set(ref this.progressBarEnabled, value, nameof(this.ProgressBarEnabled)); }
        }

        public int ProgressBarValue
        {
            get { return this.progressBarValue; }
            // No range is enforced; any int is stored and raised.
            set { this.Set(ref this.progressBarValue, value, nameof(this.ProgressBarValue)); }
        }

        /// <summary>
        ///   Copies the settings back into the configuration and stores it.
        /// </summary>
        public void SaveConfiguration()
        {
            // Copies every setting as typed, including a BarCode or TargetIp that fails
            // validation.
            this.configuration.ProjectName = this.ProjectName;
            this.configuration.BarCode = this.BarCode;
            this.configuration.ConfigFile = this.ConfigFile;
            this.configuration.CatalogPath = this.CatalogPath;
            this.configuration.LogPath = this.LogPath;
            this.configuration.AtdPath = this.AtdPath;
            this.configuration.BsiPath = this.BsiPath;
            this.configuration.TargetIp = this.TargetIp;
            this.configuration.ForceSaveProject = this.ForceSave;
            this.configuration.SuppressCodeGen = this.SuppressCodeGen;
            this.configuration.SuppressExportResult = this.SuppressExport;
            this.configuration.SuppressSafety = this.SuppressSafety;
            this.configuration.SuppressVerify = this.SuppressVerify;
            this.configuration.ForceCatalogScan = this.ForceCatalogScan;
            // Stored only after all fields have been copied, so the saved settings are the
            // complete current state.
            this.configuration.SaveProjectGeneratorSettings();
        }

        /// <summary>
        /// Raises only the named property and returns whether the value changed; the BarCode and
        /// TargetIp setters use that result to raise their derived properties themselves.
        /// </summary>
        private bool Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return false;
            }

            field = value;
            this.FirePropertyChanged(propertyName);
            return true;
        }
    }
}
