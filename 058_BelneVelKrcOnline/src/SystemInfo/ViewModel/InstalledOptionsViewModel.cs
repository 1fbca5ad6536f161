/*
 * Lists the installed options of one controller and downloads the ones the user has ticked as .kop
 * files into a chosen folder. UpdateOptionsList replaces the OptionPackageFacade for the given
 * device and rebuilds InstalledOptions from its installed options. CanDownloadOptions and
 * ExecuteOptionsDownload both rely on that facade. The grandparent SystemInfoEditorViewModel
 * supplies the progress service and the sibling lines whose DownloadInProgress flags block a
 * second download. OnDispose releases the facade.
 */
namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Syritia.Components;

    using Contracts.DeviceInfoService;
    using Contracts.OptionPackage;
    using CoreUtil.ExceptionHandling;
    using CoreUtil.Logging;
    using OnlineServicesFacade;
    using Syncfusion.Windows.Forms;
    using KrcOnline.ViewModel;

    /// <summary>
    /// View model for installed options.
    /// </summary>
    public class InstalledOptionsViewModel : ViewModelBase
    {
        private readonly IProgress progress;
        private readonly MessageLogger messageLogger = new MessageLogger("Online", "BelneVel.KrcOnline.Common");

        /// <summary>
        /// Initializes a new instance of the <see cref="InstalledOptionsViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public InstalledOptionsViewModel(ControllerSystemInfoLine parent)
            : base(parent)
        {
            this.Resources = new BelneVel.Common.ResourceAccess.SimpleResourceAccessor(BelneVel.KrcOnline.SystemInfo.Resources.SystemInfoResource.ResourceManager, false);
            this.InstalledOptions = new List<FullOptionDataAdapter>();

            // The progress service is looked up only when the grandparent is a
            // SystemInfoEditorViewModel; otherwise the field stays null.
            if (this.Parent.Parent is SystemInfoEditorViewModel parentViewModel)
            {
                this.progress = parentViewModel.ServiceProvider.GetService(typeof(IProgress)) as IProgress;
            }
        }

        /// <summary>Gets or sets a value indicating whether download in progress.</summary>
        public bool DownloadInProgress { get; set; }

        /// <summary>Gets the installed options.</summary>
        public IList<FullOptionDataAdapter> InstalledOptions { get; private set; }

        /// <summary> Gets or sets the option package facade.</summary>
        public OptionPackageFacade OptionPackageFacade { get; set; }

        /// <summary>Can download options.</summary>
        /// <param name="param">Command parameter object</param>
        /// <returns>True if download can be started, otherwise False</returns>
        public bool CanDownloadOptions(object param)
        {
            if (this.OptionPackageFacade != null && this.Parent.Parent is SystemInfoEditorViewModel systemInfoEditorViewModel)
            {
                // Needs at least one ticked option and no line of the editor with a running
                // download, so an empty list or nothing ticked gives false, and only one download
                // runs across all lines at a time.
                return this.InstalledOptions.Any(option => option.IsCheckedForDownload && !systemInfoEditorViewModel.LinesCollection.Any(l => l.InstalledOptions.DownloadInProgress));
            }

            return false;
        }

        /// <summary>Downloads options to a selected directory.</summary>
        /// <param name="param">The command parameter.</param>
        public void ExecuteOptionsDownload(object param)
        {
            if (this.OptionPackageFacade == null)
            {
                return;
            }

            var folderBrowser = new FolderBrowser();
            folderBrowser.Style = FolderBrowserStyles.NewDialogStyle;
            // On cancel nothing is written and DownloadInProgress is left unchanged.
            if (folderBrowser.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            // The flag is set before the blocking loop, so CanDownloadOptions of every line
            // returns false while the download runs.
            this.DownloadInProgress = true;
            Application.DoEvents(); // let the UI update

            string exportPath = folderBrowser.DirectoryPath;

            // ToList takes a snapshot, so ticking or unticking boxes during the DoEvents calls
            // cannot change which options the loop handles.
            List<FullOptionDataAdapter> optionsToDownload = this.InstalledOptions.Where(option => option.IsCheckedForDownload).ToList();

            // Percentages reported by the facade are forwarded to the progress service, whose
            // range is begun at 100 for each option.
            this.OptionPackageFacade.ProgressChanged += (sender, args) => this.progress.Progress(args.ProgressPercentage);
            for (var i = 0; i < optionsToDownload.Count; ++i)
            {
                try
                {
                    var option = optionsToDownload[i].FullOptionData;
                    // The message gets a 1-based position. For example, the second of three
                    // options is shown as 2 of 3, followed by its name and version.
                    this.progress.Begin(string.Format(this.Resources.Strings["DownloadInProgress"], i + 1, optionsToDownload.Count, option.Name, option.Version), 100);

                    string pathKopFile = CreateKopTargetPath(exportPath, option);
                    // Online state is read again for each option. If the controller goes offline
                    // partway through, the remaining options each log an error instead of
                    // downloading.
                    if (this.IsOnline())
                    {
                        this.OptionPackageFacade.DownloadOption(pathKopFile, option);
                        this.messageLogger.AddInfo("KrcOnline.OptionDownloaded", option.Name);
                    }
                    else
                    {
                        this.messageLogger.AddError("KrcOnline.ControllerNotAvailable", string.Empty);
                    }

                    Application.DoEvents();
                }
                catch (DirectoryNotFoundException dirNotFoundEx)
                {
                    this.messageLogger.AddError("KrcOnline.ErrorDirectoryDoesNotExist", dirNotFoundEx.Message);

                    Application.DoEvents();
                    // A missing target directory stops the whole loop, since every later option
                    // would fail the same way. The other catch blocks log the error and continue
                    // with the next option.
                    break;
                }
                catch (LocalizableException localizableEx)
                {
                    this.messageLogger.AddError(localizableEx);

                    Application.DoEvents();
                }
                catch (Exception ex)
                {
                    this.messageLogger.AddError("KrcOnline.ErrorDownloadFailed", ex.Message);

                    Application.DoEvents();
                }
                finally
                {
                    // Runs after every Begin, including the iteration left by break, so each Begin
                    // is paired with one End.
                    this.progress.End();
                }
            }

            this.DownloadInProgress = false;
        }

        /// <summary>Create the path to the kop file. Also creates directories and the file</summary>
        /// <param name="targetFolderPath">The target folder path.</param>
        /// <param name="optionData">The option data.</param>
        /// <returns>The path for the kop file.</returns>
        /// <example>TargetFolderPath="C:\Temp", optionData={Name="KSS",Version="3.2.0.0"} -> 
        /// Path="C:\Temp\KSS\V_3_2_0_0\KSS.kop"</example>
        internal static string CreateKopTargetPath(string targetFolderPath, OptionData optionData)
        {
            string version = optionData.Version == null ? "0.0.0.0" : optionData.Version.ToString();
            string kopFolderPath = Path.Combine(targetFolderPath, optionData.Name + "\\V_" + version.Replace('.', '_') + "\\");
            string kopPath = Path.Combine(kopFolderPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.kop", optionData.Name));

            // Create directories and file
            Directory.CreateDirectory(kopFolderPath);
            // File.Create truncates an existing file and returns an open stream. Closing it
            // releases the handle before the facade writes to the path.
            File.Create(kopPath).Close();

            return kopPath;
        }

        /// <summary>
        /// Update the options list
        /// </summary>
        /// <param name="deviceInfo">FullDeviceInfo object which describes the active controller</param>
        /// <param name="credentialProvider">Service provider which retrieves the credentials</param>
        internal void UpdateOptionsList(FullDeviceInfo deviceInfo, ICredentialProvider credentialProvider)
        {
            // Each call builds a new facade for the given device, so the previous one is disposed
            // first.
            this.OptionPackageFacade?.Dispose();

            this.InstalledOptions.Clear();
            this.OptionPackageFacade = new OptionPackageFacade(deviceInfo, credentialProvider);
            try
            {
                // Only options flagged IsInstalled are kept. Each is wrapped in an adapter
                // parented to this view model, with its download tick initially off.
                var installedOptions = this.OptionPackageFacade.GetOptions().Where(o => o.IsInstalled).Select(o => new FullOptionDataAdapter(o, this));
                this.InstalledOptions = installedOptions.ToList();
            }
            catch (Exception)
            {
                // Any failure while querying the controller leaves an empty list rather than a
                // partial one.
                this.InstalledOptions = new List<FullOptionDataAdapter>();
            }

            // The property now holds a new list instance, so bindings must be told to read it
            // again.
            this.OnPropertyChanged("InstalledOptions");
        }

        protected override void OnDispose()
        {
            // The IsDisposed check skips a facade that has already been disposed.
            if (this.OptionPackageFacade != null && !this.OptionPackageFacade.IsDisposed)
            {
                this.OptionPackageFacade.Dispose();
            }

            base.OnDispose();
        }

        private bool IsOnline()
        {
            // Returns false when the parent is not a ControllerSystemInfoLine or has no
            // ControllerState yet.
            return this.Parent is ControllerSystemInfoLine deviceLine && deviceLine.ControllerState != null && deviceLine.ControllerState.IsOnline;
        }
    }
}
