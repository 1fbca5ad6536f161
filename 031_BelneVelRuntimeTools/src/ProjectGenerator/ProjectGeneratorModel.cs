/*
 * Does the project generator window's work: scanning a folder of CSV files for barcode
 * suggestions, deciding whether generation may start, and running a generation. The constructor
 * takes the generator environment and parser provider from the given service provider and throws
 * if either is missing. ExecuteGenerate parses the configuration file, gives settings and
 * arguments to the shared environment, then creates and deploys the project with a ProjectBuilder
 * whose progress events feed the output text and progress bar. Start and finish steps are queued
 * on the UI dispatcher, and the codeGenerationActive flag they set is what makes
 * CanExecuteGenerate refuse a second run.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;

using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.ProjectGenerator;
using BelneVel.ProjectGenerator.Implementation;

using BelneVel.ProjectGenerator.Parser;

using Application = System.Windows.Forms.Application;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;

namespace BelneVel.RuntimeTools.ProjectGenerator
{
  /// <summary>
  /// Represents the logic part of the Project Generator.
  /// </summary>
    public class ProjectGeneratorModel
    {
        #region Fields

        /// <summary>
        /// Static, so all instances share it and each new model overwrites it with the environment
        /// from its own provider.
        /// </summary>
        private static GeneratorEnvironment generatorEnvironment;

        /// <summary>
        ///   parser for the injected parsers
        /// </summary>
        private readonly IParserProvider parserProvider;

        /// <summary>
        ///   The service provider.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        ///   The ui dispatcher.
        /// </summary>
        private readonly Dispatcher uiDispatcher;

        /// <summary>
        ///   The view model.
        /// </summary>
        private readonly ProjectGeneratorViewmodel viewModel;

        /// <summary>
        ///   Flag indicating if the code generation is active
        /// </summary>
        private bool codeGenerationActive;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="ProjectGeneratorModel" /> class.
        /// </summary>
        /// <param name="projectGeneratorViewmodel"> The viewmodel. </param>
        /// <param name="serviceProvider"> The service provider. </param>
        /// <param name="uiDispatcher"> The dispatcher helps to invoke freezable structures. </param>
        public ProjectGeneratorModel(ProjectGeneratorViewmodel projectGeneratorViewmodel, IServiceProvider serviceProvider, Dispatcher uiDispatcher)
        {
            viewModel = projectGeneratorViewmodel;
            this.serviceProvider = serviceProvider;
            this.uiDispatcher = uiDispatcher;
            // Because of the cast to the concrete GeneratorEnvironment, a registered
            // IGeneratorEnvironment of any other type counts as missing.
            generatorEnvironment = serviceProvider.GetService(typeof(IGeneratorEnvironment)) as GeneratorEnvironment;
            if (generatorEnvironment == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.Plugin, ProjectGeneratorErrorCode.RequestedCompomentNotAvailable, "IGeneratorEnvironment");
            }

            parserProvider = serviceProvider.GetService(typeof(IParserProvider)) as IParserProvider;
            if (parserProvider == null)
            {
                throw MessageHelper.CreateException(ExceptionSource.Plugin, ProjectGeneratorErrorCode.RequestedCompomentNotAvailable, "IParserProvider");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Calculates barcodes.
        /// </summary>
        /// <param name="atdPath">The atd path.</param>
        /// <param name="bsiPath">The bsi path.</param>
        internal void CalculateBarcodes(string atdPath, string bsiPath)
        {
            // Cleared first, so an empty or failing scan leaves no old suggestions behind.
            viewModel.BarCodes.Clear();
            var dir = new DirectoryInfo(atdPath);
            // Only *.CSV files directly inside atdPath are read; a directory that does not exist
            // makes GetFiles throw.
            var atdFiles = dir.GetFiles("*.CSV", SearchOption.TopDirectoryOnly);
            var atdParser = new AtdParser(null);
            var bsiParser = new BsiParser(null);

            foreach (var atdFile in atdFiles)
            {
                if (atdFile.Exists)
                {
                    var atdparameter = atdParser.Parse<AtdParameter>(atdFile.FullName);
                    // A file is skipped if any of the four fields is null or if TrafoPath contains
                    // "KRC2".
                    if (atdparameter.TrafoName != null && atdparameter.TrafoPath != null
                        && atdparameter.MaterialNumberCabinet != null && atdparameter.SerialNumberCabinet != null
                        &&!atdparameter.TrafoPath.Contains("KRC2"))
                    {
                        // Leading zeros are removed before the length check: material "0012345678"
                        // becomes "12345678" (8 digits) and serial "000123456" becomes "123456" (6
                        // digits); any other lengths are skipped.
                        var matNr = atdparameter.MaterialNumberCabinet.TrimStart('0');
                        var serNr = atdparameter.SerialNumberCabinet.TrimStart('0');
                        if (matNr.Length == 8 && serNr.Length == 6)
                        {
                            // The material number is padded back to 10 digits for the file name,
                            // e.g. "12345678" gives "0012345678_KRC4_SCHRANKINFO.CSV" inside
                            // bsiPath.
                            var bsiKRobFile = new FileInfo(Path.Combine(bsiPath, matNr.PadLeft(10, '0') + "_KRC4_SCHRANKINFO.CSV"));

                            if (bsiKRobFile.Exists)
                            {
                                var bsiParameter = bsiParser.Parse<BsiParameter>(bsiKRobFile.FullName);
                                // Only the first part whose base id is "1000" is examined; if its
                                // sub id does not parse as a ushort, ushort.Parse throws out of
                                // the method.
                                var kroSwItem = bsiParameter.PartsList.FirstOrDefault(p => IdHelper.GetBaseSapId(p.Id) == "1000");
                                if (kroSwItem != null)
                                {
                                    var kroOs = ushort.Parse(IdHelper.GetSubSapId(kroSwItem.Id));
                                    // Sub id values 0, 1 and 2 yield no barcode.
                                    if (kroOs > 2)
                                    {
                                        // Every field is fixed except ArticleNumber and
                                        // SerialNumber, which come from the trimmed cabinet
                                        // numbers.
                                        var barcodeParameter = new BarcodeParameter
                                                                   {
                                                                       BarcodeType = "20",
                                                                       SparePart = "0",
                                                                       SupplierCode = "000120",
                                                                       RevisionNumber = "00",
                                                                       CheckSum = "00",
                                                                       ArticleNumber = matNr,
                                                                       SerialNumber = serNr
                                                                   };
                                        // Only a barcode whose text is exactly 27 characters is
                                        // kept.
                                        if (barcodeParameter.ToString().Length == 27)
                                        {
                                            // Contains compares by BarcodeParameter's equality, so
                                            // a barcode already listed is not added twice.
                                            if (!viewModel.BarCodes.Contains(barcodeParameter))
                                            {
                                                viewModel.BarCodes.Add(barcodeParameter);
                                            }

                                            // Max barcodes displayed
                                            if (viewModel.BarCodes.Count >= 20)
                                            {
                                                // Leaves the file loop once 20 barcodes are listed;
                                                // this check is reached only by files that passed
                                                // every test above.
                                                break;
                                            }
                                        }
                                    } 
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Checks if generation command can be executed
        /// </summary>
        /// <param name="o"> The o. </param>
        /// <returns> Returns true if generation command can be executed </returns>
        internal bool CanExecuteGenerate(object o)
        {
            // Overload for command binding; the argument is ignored.
            return CanExecuteGenerate();
        }

        /// <summary>
        ///   Executes project generation and adds message output to message box
        /// </summary>
        /// <param name="o"> The o. </param>
        internal void ExecuteGenerate(object o)
        {
            viewModel.OutputText = string.Empty;

            SettingsContract settings;
            // Only a ProjectGeneratorException from parsing is caught below; any other exception
            // from Parse reaches the caller.
            var parser = parserProvider.GetParser("Configuration");

            try
            {
                settings = parser.Parse<SettingsContract>(viewModel.ConfigFile);
            }
            catch (ProjectGeneratorException ex)
            {
                // FinishCodeGeneration reports the failure and also clears the active flag and the
                // progress bar.
                uiDispatcher.BeginInvoke(
                    new Action<string>(
                        FinishCodeGeneration),
                    DispatcherPriority.DataBind,
                    string.Format(
                        "Can not parse Project Generator configuration file '{0}', Reason: {1}",
                        viewModel.ConfigFile,
                        ex.Message));
                return;
            }

            // Double quotes are stripped from the configuration path handed to the generator.
            var arguments = new ProjectGeneratorArguments(
                viewModel.ProjectName,
                viewModel.ValidBarCode,
                viewModel.ConfigFile.Replace("\"", string.Empty),
                viewModel.CatalogPath,
                viewModel.LogPath,
                string.Empty)
            {
                GenerateProjectCommand = true,
                ForceSave = viewModel.ForceSave,
                SuppressCodeGeneration = viewModel.SuppressCodeGen,
                SuppressFileExport = viewModel.SuppressExport,
                SuppressSafetyConfig = viewModel.SuppressSafety,
                SuppressVerify = viewModel.SuppressVerify,
                ForceCatalogScan = viewModel.ForceCatalogScan,
                DeployProjectCommand = !string.IsNullOrEmpty(viewModel.ValidIpAddress),
                UseKssPath = true
            };

            // Deployment is requested only when ValidIpAddress is non-empty, and only then is
            // TargetIP set.
            if (arguments.DeployProjectCommand)
            {
                arguments.TargetIP = viewModel.ValidIpAddress;
            }

            // Settings and arguments are passed to the shared environment before the builder is
            // created and run.
            generatorEnvironment.SetParameter(settings, arguments);

            var projectBuilder = new ProjectBuilder(serviceProvider);

            try
            {
                // The wait cursor is restored in finally, whether the build succeeds or fails.
                Cursor.Current = Cursors.WaitCursor;

                // StartCodeGeneration is queued on the UI dispatcher instead of being called here;
                // DoEvents then processes pending messages before the build blocks this call.
                uiDispatcher.BeginInvoke(
                   new Action(StartCodeGeneration),
                   DispatcherPriority.DataBind);

                Application.DoEvents();

                using (projectBuilder)
                {
                    projectBuilder.ProgressChanged += ProjectBuilder_ProgressChanged;
                    projectBuilder.LogLine(Environment.CommandLine);
                 
                    // If CreateProject throws, DeployProject is not run and the catch below
                    // reports the failure.
                    projectBuilder.CreateProject();
                    projectBuilder.DeployProject();
                    projectBuilder.ProgressChanged -= ProjectBuilder_ProgressChanged; 
                }
            }
            catch (Exception ex)
            {
                // The message names generatorEnvironment.LogPath for details, and the return skips
                // the success message.
                uiDispatcher.BeginInvoke(
                    new Action<string>(FinishCodeGeneration),
                    DispatcherPriority.DataBind,
                    "Project generation failed: " + ex.Message + "\nSee Log-File '" + generatorEnvironment.LogPath + "' for Details");
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            uiDispatcher.BeginInvoke(
                new Action<string>(
                    FinishCodeGeneration),
                DispatcherPriority.DataBind,
                "Successfully generated Project.");
        }

        // Adds the line the the output field of the view.
        private void AddLine(string line)
        {
            // Each line is preceded by a newline, so the output begins with an empty line after a
            // reset.
            viewModel.OutputText += "\n" + line;
        }

        /// <summary>
        /// Determines whether this instance can execute generate.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute generate; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecuteGenerate()
        {
            // Generation is refused while a run is active, when the barcode is flagged invalid or
            // is null, or when the configuration file is empty or does not exist.
            if (codeGenerationActive)
            {
                return false;
            }

            if (viewModel.BarCodeInvalid || viewModel.ValidBarCode == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(viewModel.ConfigFile) || !File.Exists(viewModel.ConfigFile))
            {
                return false;
            }

            // An empty catalog or log path is allowed, but a non-empty one must name an existing
            // directory.
            if (!string.IsNullOrEmpty(viewModel.CatalogPath) && !Directory.Exists(viewModel.CatalogPath))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(viewModel.LogPath) && !Directory.Exists(viewModel.LogPath))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///   Stops Code Generation
        /// </summary>
        /// <param name="t"> The t. </param>
        private void FinishCodeGeneration(string t)
        {
            AddLine(t);
            // Clearing the flag lets CanExecuteGenerate allow a new run.
            codeGenerationActive = false;
            viewModel.ProgressBarEnabled = false;
            viewModel.ProgressBarValue = 0;
        }

        /// <summary>
        ///   Indicates Progress and adds the messages to the output field
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="args"> The <see cref="ProgressChangedEventArgs" /> instance containing the event data. </param>
        private void ProjectBuilder_ProgressChanged(object sender, ProgressChangedEventArgs args)
        {
            viewModel.ProgressBarValue = args.ProgressPercentage;
            // The bar is disabled once progress reaches 100 and stays enabled below that.
            viewModel.ProgressBarEnabled = args.ProgressPercentage < 100;

            // Only string UserState values are written to the output; any other payload only moves
            // the bar.
            var message = args.UserState as string;
            if (message != null)
            {
                AddLine(message);
            }
        }

        /// <summary>
        ///   Prepares for project generation
        /// </summary>
        private void StartCodeGeneration()
        {
            viewModel.OutputText = string.Empty;
            AddLine("Start creating Project...");
            // Set when the queued call runs on the UI thread; from then on CanExecuteGenerate
            // refuses a second start until FinishCodeGeneration clears it.
            codeGenerationActive = true;
            viewModel.ProgressBarEnabled = true;
            viewModel.ProgressBarValue = 0;
        }

        #endregion
    }
}
