namespace BelneVel.RuntimeTools.ProjectGenerator
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using System.Windows.Controls;
    using System.Windows.Data;
    using JetBrains.Annotations;
    using BelneVel.ProjectGenerator.Parser;
    using BelneVel.Controls;
    using BelneVel.Controls.FilePicker;

    /// <summary>
    /// A view to generate barcodes, which are needed for the Fluxx project generator tool.
    /// </summary>
    public partial class BarCodeGeneratorView
    {
        /// <summary>
        /// The search text is split only on spaces, so each word is searched on its own.
        /// </summary>
        private readonly char[] separator = new char[] { ' ' };

        private readonly ProjectGeneratorConfiguration projectGeneratorConfiguration;

        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// The background worker which generates the barcodes.
        /// </summary>
        private BackgroundWorkGenerateBarCodes backgroundWorker;

        /// <summary>
        /// The collection view of the generated barcodes.
        /// </summary>
        private ICollectionView barcodesListCollView;

        /// <summary>
        /// The last clicked column header.
        /// </summary>
        private System.Windows.Controls.GridViewColumnHeader lastClickedHeader;

        /// <summary>
        /// The last used sort direction.
        /// </summary>
        private ListSortDirection lastSortDirection;

        /// <summary>
        /// The fragments of the search text.
        /// </summary>
        private string[] searchFragments;

        /// <summary>
        /// The current search text.
        /// </summary>
        private string searchText;

        /// <summary>
        /// The current generation option.
        /// </summary>
        private BarCodeOptions genOpt = BarCodeOptions.MoreBarcodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="BarCodeGeneratorView"/> class.
        /// </summary>
        public BarCodeGeneratorView([NotNull] IServiceProvider serviceProvider,
                                    [NotNull] ProjectGeneratorConfiguration projectGeneratorConfiguration)
        {
            // Both are needed after loading, for Initialize and for reading and saving settings.
            if (serviceProvider == null) { throw new ArgumentNullException("serviceProvider"); }
            if (projectGeneratorConfiguration == null) { throw new ArgumentNullException("projectGeneratorConfiguration"); }

            this.serviceProvider = serviceProvider;
            this.projectGeneratorConfiguration = projectGeneratorConfiguration;

            this.InitializeComponent();

            // Saved paths are applied on Loaded, after InitializeComponent has created the
            // pickers.
            this.Loaded += this.BarCodeGeneratorViewLoaded;
        }

        /// <summary>
        /// Gets or sets the previously chosen multiple ATD path.
        /// </summary>
        private string AtdPath { get; set; }

        /// <summary>
        /// Gets or sets the already used filter file path.
        /// </summary>
        private string FilterFilePath { get; set; }

        /// <summary>
        /// Gets or sets the previously chosen single ATD file path.
        /// </summary>
        private string SingleAtdPath { get; set; }

        /// <summary>
        /// Saves configuration settings.
        /// </summary>
        public void SaveConfiguration()
        {
            // The ATD paths come from the remembered fields rather than FpAtd, so both the folder
            // and the single-file path survive a switch between modes.
            this.projectGeneratorConfiguration.AtdPath = this.AtdPath;
            this.projectGeneratorConfiguration.SingleAtdPath = this.SingleAtdPath;
            this.projectGeneratorConfiguration.BsiPath = this.FpBsi.FileName;
            this.projectGeneratorConfiguration.BsiCabPath = this.FpCabBsi.FileName;
            this.projectGeneratorConfiguration.BsiKRobPath = this.FpBsiKRob.FileName;
            this.projectGeneratorConfiguration.SaveProjectGeneratorSettings();
        }

        private static void CopySelectedBarCodesToClipboard(System.Collections.IEnumerable selectedItems)
        {
            // Even if no barcodes are appended below, SetText is still called with an empty
            // string.
            Clipboard.Clear();

            var builder = new StringBuilder();
            foreach (BarcodeListItem itm in selectedItems)
            {
                // Each barcode is prefixed with ", " and the leading separator is trimmed below,
                // so two items give "A, B".
                builder.Append(", " + itm.Barcode);
            }

            // TrimStart also removes leading commas or spaces that belong to the first barcode
            // itself.
            Clipboard.SetText(builder.ToString().TrimStart(',', ' '));
        }

        private bool BarcodeEditorFilter(object obj)
        {
            // An empty search shows every item, and searchFragments may still be null here.
            if (string.IsNullOrEmpty(this.searchText))
            {
                return true;
            }

            // Matching uses the item's ToString in lowercase. Every space-separated fragment must
            // occur in it, in any order.
            string objectString = obj.ToString().ToLower();
            return this.searchFragments.All(objectString.Contains);
        }

        private void BarCodeGeneratorViewLoaded(object sender, RoutedEventArgs e)
        {
            // Only the ATD and MQ/S pickers check that the path exists.
            FpAtd.CheckFileExists = true;
            FpBsi.CheckFileExists = true;

            // Saved parameters
            if (!string.IsNullOrEmpty(projectGeneratorConfiguration.AtdPath))
            {
                // The folder path goes straight into the picker because multi-barcode mode is
                // checked by default; the single-file path is only stored until its mode is
                // chosen.
                this.AtdPath = this.projectGeneratorConfiguration.AtdPath;
                FpAtd.FileName = AtdPath;
            }

            if (!string.IsNullOrEmpty(projectGeneratorConfiguration.SingleAtdPath))
            {
                this.SingleAtdPath = this.projectGeneratorConfiguration.SingleAtdPath;
            }

            if (!string.IsNullOrEmpty(projectGeneratorConfiguration.BsiPath))
            {
                FpBsi.FileName = this.projectGeneratorConfiguration.BsiPath;
            }

            if (!string.IsNullOrEmpty(projectGeneratorConfiguration.BsiCabPath))
            {
                FpCabBsi.FileName = this.projectGeneratorConfiguration.BsiCabPath;
            }

            if (!string.IsNullOrEmpty(this.projectGeneratorConfiguration.BsiKRobPath))
            {
                FpBsiKRob.FileName = this.projectGeneratorConfiguration.BsiKRobPath;
            }
        }

        private void ButtonCancel(object sender, RoutedEventArgs e)
        {
            // backgroundWorker is null until the first generation starts. The Cancel button starts
            // disabled and is handed to the worker, which can enable it.
            this.backgroundWorker.AsyncMultithreadStop();
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            // Take selected Atd path.
            string atdPath = FpAtd.FileName;
            string bsiPath = FpBsi.FileName;
            string bsiCabPath = FpCabBsi.FileName;
            string bsiKRobPath = FpBsiKRob.FileName;
            // The search is cleared so the new list is shown unfiltered.
            this.searchText = string.Empty;

            try
            {
                // set wait cursor
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // Get the number of first n
                int topN;
                // Negative or non-numeric values fall back to 0, which is also the initial value
                // in the view.
                if (!int.TryParse(topNumber.Text, out topN) || topN < 0)
                {
                    MessageBox.Show("Can not parse int value! Set to default 0.");
                    topN = 0;
                }

                // Check if filter file is given
                IList<string> filteredId = new List<string>();
                // A filter file takes over completely from the order-id text box, and blank lines
                // in it are skipped.
                if (!string.IsNullOrEmpty(this.FilterFilePath) && File.Exists(FilterFilePath))
                {
                    using (StreamReader reader = File.OpenText(this.FilterFilePath))
                    {
                        string readLine;
                        while ((readLine = reader.ReadLine()) != null)
                        {
                            readLine = readLine.Trim();
                            if (!string.IsNullOrEmpty(readLine))
                            filteredId.Add(readLine);
                        }
                    }
                }
                else
                {
                    // Check if the old edit field is set and add this to the filter list
                    filteredId.Add(filterOrderId.Text.Trim());
                }

                // Create a bar code generator view
                this.GenerateBarcodes(atdPath, bsiPath, bsiCabPath, bsiKRobPath, this.genOpt, filteredId, topN);
            }
            catch (Exception ex)
            {
                // Failures only go to the console, so the user sees nothing in the view.
                Console.WriteLine(ex);
            }
            finally
            {
                // Set cursor as default arrow
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void CreateBatchFile4Test(object sender, EventArgs e)
        {
            try
            {
                if (this.LwBarcodes.SelectedItems != null && LwBarcodes.SelectedItems.Count > 0)
                {
                    System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();
                    saveDlg.Title = "Save file as...";
                    saveDlg.Filter = @"Bat files (*.bat)|*.bat";
                    saveDlg.RestoreDirectory = true;

                    if (saveDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string filePath = saveDlg.FileName;
                        if (string.IsNullOrEmpty(filePath))
                        {
                            return;
                        }

                        using (StreamWriter streamWriter = File.CreateText(filePath))
                        {
                            // The config path is the first batch argument and defaults to
                            // FluxxConfig.xml when none is given.
                            streamWriter.WriteLine("set cnfPath=%1");
                            streamWriter.WriteLine("if [%cnfPath%]==[] set cnfPath=FluxxConfig.xml");

                            // One console call per selected barcode, in selection order rather
                            // than display order.
                            foreach (BarcodeListItem itm in this.LwBarcodes.SelectedItems)
                            {
                                StringBuilder builder = new StringBuilder();
                                builder.AppendFormat("ProjectGeneratorConsole.exe Barcode={0} ConfigPath=%cnfPath% -up -fs -mw", itm.Barcode);
                                streamWriter.WriteLine(builder.ToString());
                            }

                            streamWriter.Flush();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Sortiert nach der ausgewählten Spalte.
        /// </summary>
        /// <param name="headerText">
        /// The header Text.
        /// </param>
        /// <param name="sortDirection">
        /// The sort Direction.
        /// </param>
        private void DoSort(string headerText, ListSortDirection sortDirection)
        {
            // The default view of ItemsSource is the ListCollectionView itself, so the sort
            // applies on top of the search filter.
            ICollectionView defaultView = CollectionViewSource.GetDefaultView(this.LwBarcodes.ItemsSource);
            if (defaultView == null)
            {
                return;
            }

            // Only one sort key is kept; clicking another column replaces the previous one.
            defaultView.SortDescriptions.Clear();
            // The sort uses the header text as the property path, so each header must match a
            // BarcodeListItem property name.
            SortDescription sortDescription = new SortDescription(headerText, sortDirection);

            defaultView.SortDescriptions.Add(sortDescription);
            defaultView.Refresh();
        }

        /// <summary>
        /// Performs the generation of the barcodes.
        /// </summary>
        /// <param name="atdPath">
        /// The ATD path. Single ATD file for OneBarCode or ATDs folder for MoreBarCodes.
        /// </param>
        /// <param name="bsiPath">
        /// The BSI path of MQ/S.
        /// </param>
        /// <param name="bsiCabPath">
        /// The BSI path of the Cabinet.
        /// </param>
        /// <param name="bsiKRobPath">
        /// The path to KRob BSI files.
        /// </param>
        /// <param name="opt">
        /// The option for one or more barcodes.
        /// </param>
        /// <param name="filteredId">
        /// The order id filters
        /// </param>
        /// <param name="topN">
        /// The generate only top n ids.
        /// </param>
        private void GenerateBarcodes(
            string atdPath,
            string bsiPath,
            string bsiCabPath,
            string bsiKRobPath,
            BarCodeOptions opt,
            IEnumerable<string> filteredId,
            int topN)
        {
            var barcodes = new ObservableCollection<BarcodeListItem>();

            // A new worker and collection are made on every run, so earlier results are dropped
            // from the list.
            this.backgroundWorker = new BackgroundWorkGenerateBarCodes(
                barcodes,
                this.PbFluxx,
                this.BtnCreateBarCode,
                this.BtnCancelBarCode);

            backgroundWorker.OnFinished += OnBarcodeGenerationFinished;
            backgroundWorker.Initialize(this.serviceProvider);

            GenerationBarcodeParameters parameters;
            switch (opt)
            {
                case BarCodeOptions.OneBarCode:
                    {
                        // One-barcode mode ignores the filters and topN and passes an empty filter
                        // and 0.
                        parameters = new GenerationBarcodeParameters(bsiPath, bsiCabPath, string.Empty, 0, bsiKRobPath);
                        break;
                    }
                case BarCodeOptions.MoreBarcodes:
                    {
                        parameters = new GenerationBarcodeParameters(bsiPath, bsiCabPath, filteredId, topN, bsiKRobPath);
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException("opt");
            }

            // The view is connected to the collection after the worker starts; items added
            // meanwhile still show up because the collection is observable.
            this.backgroundWorker.AsyncMultithreadStart(atdPath, parameters);

            // Joining the list collection with the list view
            this.barcodesListCollView = new ListCollectionView(barcodes);
            this.barcodesListCollView.Filter += this.BarcodeEditorFilter;
            LwBarcodes.ItemsSource = this.barcodesListCollView;
        }

        /// <summary>
        /// called when Generate More Barcodes checked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void GenMoreBarcodes_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire during InitializeComponent before FpAtd exists, so the null check
            // skips that call.
            if (this.FpAtd != null)
            {
                this.FpAtd.PickerType = PickerType.Directory;
                this.genOpt = BarCodeOptions.MoreBarcodes;
                this.FpAtd.FileName = this.AtdPath;
            }
        }

        /// <summary>
        /// called when Generate One Barcodes checked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void GenOneBarcode_Checked(object sender, RoutedEventArgs e)
        {
            if (this.FpAtd != null)
            {
                this.FpAtd.PickerType = PickerType.File;
                this.genOpt = BarCodeOptions.OneBarCode;
                this.FpAtd.FileName = this.SingleAtdPath;
            }
        }

        /// <summary>
        /// Gets the right sort order.
        /// </summary>
        /// <param name="currentHeader">
        /// The current Header.
        /// </param>
        /// <returns>
        /// The sort order as <see cref="ListSortDirection"/>.
        /// </returns>
        private ListSortDirection GetRightSortDirection(System.Windows.Controls.GridViewColumnHeader currentHeader)
        {
            // A new column always starts ascending; clicking the same column again flips the
            // direction.
            ListSortDirection resultSortDirection = currentHeader != this.lastClickedHeader ? ListSortDirection.Ascending : (this.lastSortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending);
            this.lastSortDirection = resultSortDirection;
            this.lastClickedHeader = currentHeader;
            return resultSortDirection;
        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(((Hyperlink)sender).NavigateUri.ToString()));
            e.Handled = true;
        }

        private void Hyperlink_OnRequestNavigate2(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(((Hyperlink)sender).NavigateUri.ToString()));
            e.Handled = true;
        }

        /// <summary>
        /// Behandelt die Click-Ereignisse auf die Spaltenüberschrift (dient der Veränderung der Sortierordnung durch "Schnellsuche").
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void LwBarcodes_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.GridViewColumnHeader headerClicked = e.OriginalSource as System.Windows.Controls.GridViewColumnHeader;
            if (headerClicked != null)
            {
                // Padding and floating headers are not sort targets.
                if (headerClicked.Role == GridViewColumnHeaderRole.Normal)
                {
                    ListSortDirection sortDirection = GetRightSortDirection(headerClicked);
                    DoSort(headerClicked.Column.Header.ToString(), sortDirection);
                }
            }
        }

        /// <summary>
        /// called when key store (copy to clipboard) pressed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="KeyEventArgs"/> instance containing the event data.
        /// </param>
        private void LwBarcodes_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control
                    && e.Key == Key.C
                    && LwBarcodes.SelectedItems != null && LwBarcodes.SelectedItems.Count > 0)
            {
                CopySelectedBarCodesToClipboard(LwBarcodes.SelectedItems);
            }
        }

        /// <summary>
        /// called when menu item copy selected barcodes to clipboard click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance containing the event data.
        /// </param>
        private void LwBarcodes_OnClick(object sender, EventArgs e)
        {
            if (LwBarcodes.SelectedItems != null && LwBarcodes.SelectedItems.Count > 0)
            {
                CopySelectedBarCodesToClipboard(LwBarcodes.SelectedItems);
            }
        }

        private void OnAnyFilePickerFileNameChanged(object sender, TextChangedEventArgs args)
        {
            bool isFilePickerContentValid = false;

            // The entered ATD path is stored only when it exists for the current mode, so invalid
            // input never overwrites the remembered path.
            switch (FpAtd.PickerType)
            {
                case PickerType.File:
                    isFilePickerContentValid = File.Exists(FpAtd.FileName);

                    if (isFilePickerContentValid)
                    {
                        this.SingleAtdPath = FpAtd.FileName;
                    }

                    break;

                case PickerType.Directory:
                    isFilePickerContentValid = Directory.Exists(FpAtd.FileName);

                    if (isFilePickerContentValid)
                    {
                        this.AtdPath = this.FpAtd.FileName;
                    }

                    break;
            }

            // The cabinet BSI path isn't checked, and may be missing.
            this.BtnCreateBarCode.IsEnabled = isFilePickerContentValid
                && Directory.Exists(FpBsi.FileName)
                && Directory.Exists(FpBsiKRob.FileName);
        }

        private void OnBarcodeGenerationFinished(object sender, EventArgs e)
        {
            // Enable search only when items are available AND the barcode list has more than 1 entry.
            // Attention: the ListView Items is already define with the created list view.
            if (this.LwBarcodes.ItemsSource != null && this.LwBarcodes.Items.Count > 1)
            {
                this.searchTxt.IsEnabled = true;
            }

            // Unsubscribing stops this handler from firing again for this worker.
            this.backgroundWorker.OnFinished -= this.OnBarcodeGenerationFinished;
        }

        private void OnFilterFileChanged(object sender, TextChangedEventArgs args)
        {
            this.FilterFilePath = this.FpFilter.FileName;
        }

        /// <summary>
        /// Called when the search text has changed.
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            // Lowercasing here matches the lowercased item text in BarcodeEditorFilter.
            this.searchText = this.searchTxt.Text.ToLower().Trim();
            this.searchFragments = this.searchText.Split(this.separator, StringSplitOptions.RemoveEmptyEntries);
            // Search is enabled only after a generation run, so barcodesListCollView is set by the
            // time this is reached.
            this.barcodesListCollView.Refresh();
        }

        /// <summary>
        /// Generation mode.
        /// </summary>
        private enum BarCodeOptions
        {
            /// <summary>
            /// one barcode only
            /// </summary>
            OneBarCode = 0,

            /// <summary>
            /// more barcodes at same time
            /// </summary>
            MoreBarcodes = 1
        }
    }
}
