/*
 * Scans ATD CSV files, splits them across several BackgroundWorker threads, and turns each file
 * into barcode list items by pairing it with BSI files and matching them against the configured
 * barcode filters. Initialize must run before a start so that the parsers exist; the constructor
 * clears the target list. Workers hand each file's result to ReportProgress, so ProgressChanged
 * adds the items to the shared ObservableCollection and advances the bar on the context that
 * called RunWorkerAsync. Every worker's completion enters RunThreadCompleted, but only the one
 * that finds no worker busy shows the messages, restores the buttons and raises OnFinished. The
 * filters, TopN and hit counts live in the GenerationBarcodeParameters that all workers share.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.ProjectGenerator;
using BelneVel.ProjectGenerator.Parser;

namespace BelneVel.RuntimeTools.ProjectGenerator
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Text;
    using BelneVel.Atoms;
    using BelneVel.RuntimeTools.Resources;
    using BelneVel.ProjectGenerator.Implementation;

    public class BackgroundWorkGenerateBarCodes
    {
        /// <summary>
        /// Environment.ProcessorCount counts logical processors; Partition turns it into the number
        /// of workers.
        /// </summary>
        private static readonly int PhysicalCores = Environment.ProcessorCount;

        /// <summary>
        /// Matches a dotted number with at least two parts, so "KSS V8.6.3" yields "8.6.3" while a
        /// lone "8" does not match.
        /// </summary>
        private static readonly Regex VersionRegex =
            new Regex(@"\d+(\.\d+)+", RegexOptions.Compiled);
        private readonly Button cancelAsyncButton;
        private readonly Button startAsyncButton;
        private readonly ObservableCollection<BarcodeListItem> targetBarcodeList;
        private readonly ProgressBar workerProgressBar;
        /// <summary>
        /// Holds every worker created by a start; AsyncMultithreadStop cancels each one and
        /// RunThreadCompleted waits until none of them is busy.
        /// </summary>
        private readonly List<BackgroundWorker> workers;
        /// <summary>
        /// Both parsers stay null until Initialize creates them from the service provider.
        /// </summary>
        private AtdParser atdParser;
        private BsiParser bsiParser;
        /// <summary>
        /// Set by each start and then read by all workers at once for the BSI paths, material
        /// types, filters, TopN and hit counts.
        /// </summary>
        private GenerationBarcodeParameters generationParameters;
        private IServiceProvider serviceProvider;

        /// <summary>
        /// Any null argument throws ArgumentNullException; the list is cleared so each new instance
        /// starts with an empty result view.
        /// </summary>
        public BackgroundWorkGenerateBarCodes(
            ObservableCollection<BarcodeListItem> barcodeList,
            ProgressBar progressBar,
            Button startButton,
            Button cancelButton)
        {
            if (barcodeList == null)
            {
                throw new ArgumentNullException(nameof(barcodeList));
            }
            if (progressBar == null)
            {
                throw new ArgumentNullException(nameof(progressBar));
            }
            if (startButton == null)
            {
                throw new ArgumentNullException(nameof(startButton));
            }
            if (cancelButton == null)
            {
                throw new ArgumentNullException(nameof(cancelButton));
            }

            this.workerProgressBar = progressBar;
            this.startAsyncButton = startButton;
            this.cancelAsyncButton = cancelButton;
            this.targetBarcodeList = barcodeList;
            this.workers = new List<BackgroundWorker>();
            this.targetBarcodeList.Clear();
        }

        /// <summary>
        /// Raised once per run, after the last worker completes or at once when no ATD file was
        /// found.
        /// </summary>
        public event EventHandler OnFinished;

        /// <summary>
        /// atdPath may name a single ATD file or a directory to scan; Initialize must have been
        /// called first.
        /// </summary>
        public void AsyncMultithreadStart(string atdPath, GenerationBarcodeParameters generationBarcodeParameters)
        {
            var atdFiles = GetAtdFiles(atdPath).ToList();
            AsyncMultithreadStart(atdFiles, generationBarcodeParameters);
        }

        /// <summary>
        /// Each worker sees the request only before its next file, so a file in progress still
        /// finishes; the start button stays disabled until RunThreadCompleted enables it.
        /// </summary>
        public void AsyncMultithreadStop()
        {
            foreach (var worker in this.workers)
            {
                worker.CancelAsync();
            }
            cancelAsyncButton.IsEnabled = false;
        }

        /// <summary>
        /// Needed before any start, because GetAtdParameter and GetBsiParameters use the parsers
        /// created here.
        /// </summary>
        public void Initialize(IServiceProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }
            serviceProvider = provider;

            this.atdParser = new AtdParser(serviceProvider);
            this.bsiParser = new BsiParser(serviceProvider);
        }

        /// <summary>
        /// Returns an empty string when the number is null or no matching file exists; a number
        /// with fewer than 10 characters is used whole.
        /// </summary>
        internal static string GetKRobFilePath(string materialNumberCabinet, string bsiKRobPath)
        {
            if (materialNumberCabinet == null)
            {
                return string.Empty;
            }
            // mat. Nr is always identify as 10 right numbers
            var filename = string.Format("{0}_ROBINFO.csv", materialNumberCabinet.Substring(Math.Max(0, materialNumberCabinet.Length - 10)));
            // The name uses at most the last ten characters, e.g. "0001234567890" gives
            // "1234567890_ROBINFO.csv", looked up directly inside bsiKRobPath.
            var krobFile = new FileInfo(Path.Combine(bsiKRobPath, filename));
            if (krobFile.Exists)
            {
                return krobFile.FullName;
            }
            return string.Empty;
        }

        /// <summary>
        /// A path to an existing file yields just that file; any other path is read as a directory,
        /// whose top-level files matching 00000000000*.CSV are returned.
        /// </summary>
        private static IEnumerable<FileInfo> GetAtdFiles(string atdPath)
        {
            if (File.Exists(atdPath))
            {
                return new List<FileInfo> { new FileInfo(atdPath) };
            }

            var directoryInfo = new DirectoryInfo(atdPath);
            return directoryInfo.GetFiles("00000000000*.CSV");
        }

        /// <summary>
        /// Leading zeros are stripped and any .csv whose name contains the rest matches, e.g.
        /// "00012345" gives "*12345*.csv"; the first hit from Directory.GetFiles is used, and no
        /// match throws, so null is never returned.
        /// </summary>
        private static FileInfo GetBsiFile(string bsiPath, string articleNumber)
        {
            string removedLeadingZeros = articleNumber.TrimStart('0');
            string fileName = "*" + removedLeadingZeros + "*.csv";

            var resultPath =
                Directory.GetFiles(bsiPath, fileName).FirstOrDefault();
            if (resultPath == null)
            {
                throw new BarcodeGeneratorException($"Cannot find BSI file '{fileName}' in directory '{bsiPath}'");
            }
            return new FileInfo(resultPath);
        }

        /// <summary>
        /// The first part whose base SAP id is "1000" supplies the version text; without one the
        /// result is "unknown", checked as 1.0.0. For product "KRC4S" a major of 8 or more with a
        /// minor of at most 2 throws, e.g. 8.2.5 and 9.1 are rejected while 8.3.0 passes.
        /// </summary>
        private static string GetKssVersion(BsiParameter bsiParameter)
        {
            string kssVersion = "unknown";
            Version version = new Version("1.0.0");
            var kssVersionObj = bsiParameter.PartsList.FirstOrDefault(p => IdHelper.GetBaseSapId(p.Id) == "1000");
            if (kssVersionObj != null)
            {
                kssVersion = kssVersionObj.Description;
                version = GetKssVersion(kssVersion);
            }

            if (bsiParameter.Header.Product.Equals("KRC4S") && version.Major >= 8 && version.Minor <= 2)
            {
                throw new BarcodeGeneratorException($"KSS Versions {version} with CabinetType {bsiParameter.Header.CabinetType} is not compatible to ProjectGenerator");
            }

            return kssVersion;
        }

        /// <summary>
        /// Null text or text with no dotted number gives 1.0.0; otherwise the first match is
        /// parsed, and a match with more than four parts such as "1.2.3.4.5" makes the Version
        /// constructor throw.
        /// </summary>
        private static Version GetKssVersion(string kssVersionString)
        {
            if (kssVersionString == null)
            {
                return new Version(1, 0, 0);
            }

            var match = VersionRegex.Match(kssVersionString);
            if (!match.Success)
            {
                return new Version(1, 0, 0);
            }

            return new Version(match.Value);
        }

        /// <summary>
        /// Splits the list into contiguous chunks that keep the original order; an empty list gives
        /// an empty array.
        /// </summary>
        private static IList<T>[] Partition<T>(IList<T> list, int physicalCores)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            if (physicalCores < 1)
            {
                throw new ArgumentOutOfRangeException("totalPartitions");
            }

            // Exactly 4 processors give 2 partitions, 1 to 3 and 5 to 8 give 4, and more than 8
            // give the count minus 4, always capped by the number of items.
            int totalPartitions = 1;
            if (physicalCores == 4)
                totalPartitions = 2; // total == 2
            else if (physicalCores <= 8)
                totalPartitions = 4; // total == 4
            else if (physicalCores > 8)
                totalPartitions = physicalCores - 4; // Leave 4 cores for others
            // Do not use more partitions than there are elements
            totalPartitions = Math.Min(totalPartitions, list.Count);

            // Calculate number of items per partition
            IList<T>[] partitions = new IList<T>[totalPartitions];
            // Example: 16 processors and 30 files give 12 partitions with a bucket size of ceil(30
            // / 12) = 3, so the first 10 partitions hold the files and the last 2 stay empty but
            // still get a worker.
            int bucketSize = (int)Math.Ceiling(list.Count / (double)totalPartitions);
            int j = 0;
            for (int i = 0; i < partitions.Length; i++)
            {
                partitions[i] = new List<T>();
                for (int k = j; k < j + bucketSize; k++)
                {
                    if (k >= list.Count)
                    {
                        break;
                    }
                    partitions[i].Add(list[k]);
                }
                j += bucketSize;
            }

            return partitions;
        }

        /// <summary>
        /// An empty file list gives zero partitions, so no worker starts and completion is run
        /// directly.
        /// </summary>
        private void AsyncMultithreadStart(IList<FileInfo> atdFiles, GenerationBarcodeParameters generationBarcodeParameters)
        {
            // Stored before any worker starts, because DoThreadWork and GetBarcodeItems read this
            // field and not an argument.
            generationParameters = generationBarcodeParameters;
            this.startAsyncButton.IsEnabled = false;
            this.cancelAsyncButton.IsEnabled = true;
            var partitions = Partition(atdFiles, PhysicalCores);
            // The maximum is the file count, and each file processed without a
            // BarcodeGeneratorException adds one step.
            StartProgressBar(0, atdFiles.Count);

            foreach (var atdFilePath in partitions)
            {
                var bw = CreateBackgroundWorker();
                this.workers.Add(bw);

                // Start the asynchronous operation.
                bw.RunWorkerAsync(atdFilePath);
            }

            if (partitions.Length == 0)
            {
                RunThreadCompleted(this, new RunWorkerCompletedEventArgs(null, null, false));
            }
        }

        /// <summary>
        /// Both flags are required, since BackgroundWorker throws InvalidOperationException from
        /// ReportProgress or CancelAsync when the matching flag is false.
        /// </summary>
        private BackgroundWorker CreateBackgroundWorker()
        {
            var worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            worker.DoWork += this.DoThreadWork;
            worker.RunWorkerCompleted += this.RunThreadCompleted;
            worker.ProgressChanged += this.ProgressChanged;
            return worker;
        }

        /// <summary>
        /// Do the threaded work
        /// </summary>
        /// <param name="sender">Background worker thread which is running</param>
        /// <param name="e">IList of atdFiles which will be working on</param>
        private void DoThreadWork(object sender, DoWorkEventArgs e)
        {
            var threadWorker = sender as BackgroundWorker;
            if (threadWorker == null)
            {
                return;
            }

            // List of ATD files
            var list = (IList<FileInfo>)e.Argument;
            foreach (var atdFile in list)
            {
                // Once the shared parameters report IsComplete, the worker ends early without
                // setting e.Cancel, so the run counts as finished rather than cancelled.
                if (this.generationParameters.IsComplete())
                {
                    return;
                }

                // Cancellation is checked once per file, before that file is parsed.
                if (threadWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // A file that throws BarcodeGeneratorException is skipped without reporting
                // progress; any other exception ends this worker and reaches RunThreadCompleted as
                // e.Error.
                try
                {
                    // The -1 percentage is never read; ProgressChanged only uses the item list
                    // passed as UserState.
                    var result = GetBarcodeItems(atdFile);

                    // Pass the result to the ProgressChanged event. So we can benefit from the progressbar infrastructure
                    threadWorker.ReportProgress(-1, result);
                }
                catch (BarcodeGeneratorException)
                {
                }
            }
        }

        /// <summary>
        /// A missing file or a ProjectGeneratorException from parsing becomes a
        /// BarcodeGeneratorException, so DoThreadWork skips just this file; other exceptions pass
        /// through unchanged.
        /// </summary>
        private AtdParameter GetAtdParameter(FileInfo atdFileInfo)
        {
            if (!atdFileInfo.Exists)
            {
                throw new BarcodeGeneratorException(string.Format(ProjectGenResources.AtdNotFound, atdFileInfo));
            }

            try
            {
                return this.atdParser.Parse<AtdParameter>(atdFileInfo.FullName);
            }
            catch (ProjectGeneratorException ex)
            {
                throw new BarcodeGeneratorException(string.Format(ProjectGenResources.InvalidFile, atdFileInfo.FullName), ex);
            }
        }

        /// <summary>
        /// Gets the barcode items based on the informations within the atd file.
        /// </summary>
        /// <param name="atdFilePath">File info.</param>
        private IList<BarcodeListItem> GetBarcodeItems(FileInfo atdFilePath)
        {
            var barcodeItems = new List<BarcodeListItem>();
            var atdParameter = GetAtdParameter(atdFilePath);

            // Remove leading zeros due to effective compared between <"BsiParameter"> and atdParameter
            var materialNumber = atdParameter.MaterialNumberController.TrimStart('0');
            var serialNumberCabinet = atdParameter.SerialNumberCabinet.TrimStart('0');
            // The type is "20" only when the serial has exactly six digits after its zeros are
            // stripped, otherwise "26"; e.g. "00012345" becomes "12345", type "26", padded back to
            // "012345", while PadLeft never shortens a longer serial.
            var barcodeParameter = new BarcodeParameter
            {
                BarcodeType = serialNumberCabinet.Length == 6 ? "20" : "26",
                SparePart = "0",
                SupplierCode = "000120",
                RevisionNumber = "00",
                CheckSum = "00",
                ArticleNumber = materialNumber.PadLeft(8, '0'),
                SerialNumber = serialNumberCabinet.PadLeft(6, '0')
            };

            // No matching BSI file throws here, so the whole ATD file is skipped.
            FileInfo bsiFileInfo = GetBsiFile(generationParameters.BsiPath, materialNumber);
            // A BSI file that BsiFileHelper cannot parse gives an empty list, which is still
            // reported and still advances the bar.
            if (!BsiFileHelper.CanParse(bsiFileInfo.FullName))
            {
                return barcodeItems;
            }

            // Only a C5 cabinet BSI passes its own path into each item; for other files that item
            // field is empty.
            bool isC5CompactIntended = BsiFileHelper.GetParser(bsiFileInfo.FullName) is BsiC5CabinetParser;
            var listBsiParameters = GetBsiParameters(bsiFileInfo);
            foreach (var materialType in generationParameters.MaterialTypes)
            {
                var materialTypeTemp = materialType;  // It does not work with edited foreach loop variable due to delegates!
                foreach (var bsiParameter in listBsiParameters)
                {
                    var kssVersion = GetKssVersion(bsiParameter.Item1);
                    // The item is built before any filter is checked and is added only if at least
                    // one filter for this material accepts it.
                    var barcodeListItem = new BarcodeListItem(barcodeParameter.ToString(), kssVersion, atdParameter, atdFilePath.FullName, bsiParameter.Item2,
                        GetKRobFilePath(atdParameter.MaterialNumberRobot, generationParameters.BsiKRobPath), isC5CompactIntended ? bsiFileInfo.FullName : string.Empty);
                    bool isAdded = false;

                    // Only the filters whose Material equals the current material type are tried.
                    foreach (var barcodeFilter in generationParameters.BarcodeFilters.Where(b => b.Material == materialTypeTemp))
                    {
                        try
                        {
                            // A TopN of 0 means no limit; otherwise a filter that has already
                            // reached TopN hits, or one that does not match the BSI parameter, is
                            // skipped.
                            if ((generationParameters.GetHits(barcodeFilter) == generationParameters.TopN && generationParameters.TopN != 0) ||
                                !barcodeFilter.Match(bsiParameter.Item1))
                            {
                                continue;
                            }
                            // A false result from AddHit skips this filter unless TopN is 0.
                            if (!generationParameters.AddHit(barcodeFilter) && generationParameters.TopN != 0)
                            {
                                continue;
                            }
                            // One item is added at most once per material type and BSI parameter,
                            // even when several filters accept it; each accepting filter still has
                            // AddHit called.
                            if (!isAdded)
                            {
                                barcodeItems.Add(barcodeListItem);
                                isAdded = true;
                            }
                        }
                        catch (BarcodeGeneratorException ex)
                        {
                            // The error is written to the console and the remaining filters are
                            // still tried.
                            Console.WriteLine(ex);
                        }
                    }
                }
            }
            return barcodeItems;
        }

        /// <summary>
        /// Returns one entry per parsed BSI together with its file path. A C5 cabinet file is
        /// expanded into the BSI file of each of its controllers, found in BsiPath by material
        /// number; any other file gives one entry for itself. A failure to pick a parser becomes a
        /// BarcodeGeneratorException.
        /// </summary>
        private List<Tuple<BsiParameter, string>> GetBsiParameters(FileInfo bsiFileInfo)
        {
            var listBsiParameters = new List<Tuple<BsiParameter, string>>();
            if (bsiFileInfo == null)
            {
                return listBsiParameters;
            }

            string path = bsiFileInfo.FullName;
            BsiParameter bsi;
            IBsiParser parser;
            try
            {
                parser = BsiFileHelper.GetParser(path);
            }
            catch (Exception ex)
            {
                throw new BarcodeGeneratorException(string.Format(ProjectGenResources.InvalidFile, path), ex);
            }

            if (parser is BsiC5CabinetParser)
            {
                var parameters = bsiParser.Parse<BsiCabinetParameter>(path);
                foreach (var controllerInfo in parameters.CabinetControllers)
                {
                    var bsiPossibleKrc = GetBsiFile(generationParameters.BsiPath, controllerInfo.MaterialNumber);
                    if (bsiPossibleKrc != null)
                    {
                        bsi = ParseFailSafe(bsiPossibleKrc);
                        listBsiParameters.Add(new Tuple<BsiParameter, string>(bsi, bsiPossibleKrc.FullName));
                    }
                }
            }
            else
            {
                bsi = ParseFailSafe(bsiFileInfo);
                listBsiParameters.Add(new Tuple<BsiParameter, string>(bsi, path));
            }

            // Only BsiParameters with a valid header will be kept
            return listBsiParameters.Where(result => result.Item1.Header != null && result.Item1.Header.Product != null).ToList();

            // Turns parser and IO failures into BarcodeGeneratorException, which DoThreadWork
            // catches so only the current ATD file is skipped.
            BsiParameter ParseFailSafe(FileInfo bsi1_1_Er)
            {
                try
                {
                    return bsiParser.Parse<BsiParameter>(bsi1_1_Er.FullName);
                }
                catch (ProjectGeneratorException ex)
                {
                    throw new BarcodeGeneratorException(string.Format(ProjectGenResources.InvalidFile, bsi1_1_Er.FullName), ex);
                }
                catch (IOException ex)
                {
                    throw new BarcodeGeneratorException(string.Format(ProjectGenResources.InvalidFile, bsi1_1_Er.FullName), ex);
                }
            }
        }

        /// <summary>
        /// Gets a string of filters which order is not fulfilled
        /// </summary>
        /// <param name="notFoundFilters">string representation of not found barcodes via topN and count</param>
        /// <returns>The number of barcodes which doesn't fulfill the topN order</returns>
        private int GetNotFoundFilters(out string notFoundFilters)
        {
            var count = 0;
            notFoundFilters = null;
            var stringBuilder = new StringBuilder();

            // HitList is read with the same index as BarcodeFilters. A filter with 0 hits is
            // listed as "!!!" plus the filter, and one below TopN as the missing count between
            // plus signs, e.g. TopN 5 with 2 hits gives "+3+" plus the filter; when TopN is 0 only
            // zero-hit filters are reported.
            for (var i = 0; i < this.generationParameters.HitList.Length; i++)
            {
                if (this.generationParameters.HitList[i] == 0)
                {
                    stringBuilder.AppendLine("!!!" + this.generationParameters.BarcodeFilters[i]);
                    count++;
                    continue;
                }
                if (this.generationParameters.HitList[i] < this.generationParameters.TopN)
                {
                    var missingNumber = this.generationParameters.TopN - this.generationParameters.HitList[i];
                    stringBuilder.AppendLine("+" + missingNumber + "+" + this.generationParameters.BarcodeFilters[i]);
                    count++;
                    continue;
                }
            }

            // The text stays null when every filter is satisfied.
            if (count > 0)
            {
                notFoundFilters = stringBuilder.ToString();
            }
            return count;
        }

        /// <summary>
        /// Called when a "bundle" is completed - Thread safe - http://en.wikipedia.org/wiki/Critical_section
        /// </summary>
        /// <param name="sender">Background worker thread</param>
        /// <param name="progress">added barcodes as UserState</param>
        private void ProgressChanged(object sender, ProgressChangedEventArgs progress)
        {
            // One step per processed file, however many items it produced.
            this.workerProgressBar.Value += 1;

            // An empty list, for example from a BSI that could not be parsed, adds nothing.
            var userState = progress.UserState as IList<BarcodeListItem>;
            if (userState != null)
            {
                foreach (var barcodeListItem in userState)
                {
                    this.targetBarcodeList.Add(barcodeListItem);
                }
            }
        }

        /// <summary>
        /// Called when the "application" is finished. Output some "info-messages"
        /// </summary>
        /// <param name="sender">Background worker thread</param>
        private void RunThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var cancelled = false;
            // An error is shown as soon as its own worker completes, before waiting for the
            // others.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }
            else if (e.Cancelled)
            {
                cancelled = true;
            }

            // Do NOT process the messages until ALL async operations are done.
            // Because of thread safety!
            if (this.workers.Any(x => x.IsBusy))
            {
                return;
            }

            // The cancel message depends only on the completion arguments of the worker that
            // finishes last.
            if (cancelled)
            {
                MessageBox.Show("Generation of the bar codes was cancelled!");
            }

            string notFoundFilters;
            // Runs only after all workers have stopped, so the hit counts no longer change while
            // they are read.
            var count = GetNotFoundFilters(out notFoundFilters);
            if (count > 0)
            {
                MessageBox.Show(notFoundFilters,
                    $"Those {count} filters weren't found:",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            // Restores the idle state: bar hidden, start enabled, cancel disabled.
            this.workerProgressBar.Visibility = Visibility.Hidden;
            this.startAsyncButton.IsEnabled = true;
            this.cancelAsyncButton.IsEnabled = false;
            if (OnFinished != null)
            {
                this.OnFinished(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Resets the bar to from, sets its maximum to to and makes it visible.
        /// </summary>
        private void StartProgressBar(int from, int to)
        {
            this.workerProgressBar.Value = from;
            this.workerProgressBar.Maximum = to;
            this.workerProgressBar.Visibility = Visibility.Visible;
        }
    }
}
