/*
 * Drives an export dialog in three stages: the user picks a folder and categories, Next runs the
 * export on a BackgroundWorker, and the result is shown with a link to the folder.
 * NextCommandExecute hides the selection list, shows the progress bar and gives a static DoWork
 * handler a snapshot of the selected categories' items together with the target path. The progress
 * and completion handlers then update the bound status properties. Each notifying setter raises a
 * change only when the value actually differs. OpenTargetFolderCommand opens Explorer on the
 * export folder, preferring its VirtualStore copy when one exists.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage;
using Environment = System.Environment;

namespace BelneVel.TreeViews.Dialogs.AllOptionsCatalog.ViewModels
{
  public class ExportDocumentationViewModel : NotifyPropertyChanged
  {
    private readonly IProcessStarter processStarter;
    private string exportFolderPath;
    private string hyperLinkText;
    private string progressStatus;
    private int progressValue;
    private bool showHyperLink;
    private bool showProgressBar;
    private bool showSelectionList;

    public ExportDocumentationViewModel([NotNull] IProcessStarter processStarter)
    {
      // The check runs before any command is created, so a null starter fails construction
      // outright.
      if (processStarter == null)
      {
        throw new System.ArgumentNullException("processStarter");
      }

      this.processStarter = processStarter;
      this.SelectExportFolderCommand = new RelayCommand(this.SelectExportFolderCommandExecute);
      this.NextCommand = new RelayCommand(this.NextCommandExecute);
      // The collection is created empty and cannot be replaced, since the property has no setter;
      // NextCommandExecute reads whatever has been added to it.
      this.DocumentationCategories = new ObservableCollection<DocumentationCategory>();
      this.OpenTargetFolderCommand = new RelayCommand(this.OpenTargetFolderCommandExecute);
    }

    public ObservableCollection<DocumentationCategory> DocumentationCategories { get; }

    public string ExportFolderPath
    {
      get
      {
        return this.exportFolderPath;
      }

      set
      {
        if (this.exportFolderPath != value)
        {
          this.exportFolderPath = value;
          this.FirePropertyChanged(() => this.ExportFolderPath);
        }
      }
    }

    /// <summary>
    /// Unlike the other properties, this one raises no change notification, so bindings only see
    /// the value it had when they first read it.
    /// </summary>
    public string HeaderCaption { get; set; }

    public string HyperLinkText
    {
      get
      {
        return this.hyperLinkText;
      }

      set
      {
        if (this.hyperLinkText != value)
        {
          this.hyperLinkText = value;
          this.FirePropertyChanged(() => this.HyperLinkText);
        }
      }
    }

    public ICommand NextCommand { get; }

    public ICommand OpenTargetFolderCommand { get; }

    public string ProgressStatus
    {
      get
      {
        return this.progressStatus;
      }

      set
      {
        if (this.progressStatus != value)
        {
          this.progressStatus = value;
          this.FirePropertyChanged(() => this.ProgressStatus);
        }
      }
    }

    public int ProgressValue
    {
      get
      {
        return this.progressValue;
      }

      set
      {
        if (this.progressValue != value)
        {
          this.progressValue = value;
          this.FirePropertyChanged(() => this.ProgressValue);
        }
      }
    }

    public ICommand SelectExportFolderCommand { get; }

    public bool ShowHyperLink
    {
      get
      {
        return this.showHyperLink;
      }

      set
      {
        if (this.showHyperLink != value)
        {
          this.showHyperLink = value;
          this.FirePropertyChanged(() => this.ShowHyperLink);
        }
      }
    }

    public bool ShowProgressBar
    {
      get
      {
        return this.showProgressBar;
      }

      set
      {
        if (this.showProgressBar != value)
        {
          this.showProgressBar = value;
          this.FirePropertyChanged(() => this.ShowProgressBar);
        }
      }
    }

    public bool ShowSelectionList
    {
      get
      {
        return this.showSelectionList;
      }

      set
      {
        if (this.showSelectionList != value)
        {
          this.showSelectionList = value;
          this.FirePropertyChanged(() => this.ShowSelectionList);
        }
      }
    }

    /// <summary>
    /// Static and handed everything through WorkerArguments, so the worker thread reads no
    /// view-model state.
    /// </summary>
    private static void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
    {
      var backgroundWorker = sender as BackgroundWorker;
      var workerArguments = (WorkerArguments) e.Argument;

      for (int i = 0; i < workerArguments.ExportItems.Count; i++)
      {
        DocumentationItem exportItem = workerArguments.ExportItems[i];
        // Multiplying before dividing avoids truncating to zero: with 3 items this gives 33, 66
        // and 100. An empty list never enters the loop, so no division occurs.
        int percentComplete = 100 * (i + 1) / workerArguments.ExportItems.Count;
        // Progress is reported before each export, so the status shows the item currently being
        // exported.
        backgroundWorker.ReportProgress(percentComplete, exportItem.DisplayName);

        // An exception here ends the loop and skips the remaining items; it reaches the completion
        // handler as e.Error.
        exportItem.DocumentNode.Export(workerArguments.TargetPath);
      }
    }

    /// <summary>
    /// BackgroundWorker raises this on the context that called RunWorkerAsync, so setting bound
    /// properties here is on the UI thread when Next runs there.
    /// </summary>
    private void BackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      this.ProgressStatus = string.Format(Resources.ExportDocumentationExporting, e.UserState);
      this.ProgressValue = e.ProgressPercentage;
    }

    private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      this.ShowProgressBar = false;
      // The link text is built even after a failure, but it is only made visible when no error
      // occurred.
      this.HyperLinkText = string.Format(Resources.ExportDocumentationHyperLink, this.ExportFolderPath);
      this.ProgressStatus = e.Error != null
        ? string.Format(Resources.ExportDocumentationFailed, e.Error.Message)
        : Resources.ExportDocumentationSuccess;

      this.ShowHyperLink = e.Error == null;
    }

    private void NextCommandExecute(object obj)
    {
      this.ShowSelectionList = false;
      this.ShowProgressBar = true;

      var backgroundWorker = new BackgroundWorker
      {
        WorkerReportsProgress = true
      };

      backgroundWorker.ProgressChanged += this.BackgroundWorkerProgressChanged;
      backgroundWorker.RunWorkerCompleted += this.BackgroundWorkerRunWorkerCompleted;
      backgroundWorker.DoWork += BackgroundWorkerDoWork;

      // ToList snapshots the selected categories' items in category order, so changing the
      // selection during the export does not affect the running worker.
      var workerArguments = new WorkerArguments
      {
        ExportItems = this.DocumentationCategories.Where(category => category.IsSelected)
          .SelectMany(category => category.Items)
          .ToList(),
        TargetPath = this.ExportFolderPath
      };

      backgroundWorker.RunWorkerAsync(workerArguments);
    }

    private void OpenTargetFolderCommandExecute(object obj)
    {
      // Redirect the executed folder path to the virtual store location!
      string virtualstoreFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VirtualStore");
      // Splitting "C:\Data\Docs" on '\' gives "C:", "Data", "Docs". Skip(1) drops the drive, so
      // the result is LocalAppData\VirtualStore\Data\Docs.
      virtualstoreFolder = this.ExportFolderPath
        .Split('\\')
        .Skip(1)
        .Aggregate(virtualstoreFolder, Path.Combine);

      // Falls back to the chosen path when no redirected copy exists.
      string folderToBeOpened = Directory.Exists(virtualstoreFolder)
        ? virtualstoreFolder
        : this.ExportFolderPath;

      var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "explorer.exe");
      // Explorer receives the /E switch with the folder in quotes, so paths containing spaces stay
      // one argument.
      this.processStarter.Start(filePath, "/E,\"" + folderToBeOpened + "\"");
    }

    private void SelectExportFolderCommandExecute(object obj)
    {
      // The dialog starts at the current path; cancelling leaves ExportFolderPath unchanged.
      var folderDialog = new System.Windows.Forms.FolderBrowserDialog()
      {
        SelectedPath = this.ExportFolderPath,
        Description = Resources.ExportDocumentationWindowTitle,
        ShowNewFolderButton = true
      };

      if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        this.ExportFolderPath = folderDialog.SelectedPath;
      }
    }

    /// <summary>
    /// Passed boxed through e.Argument and unboxed by the cast in BackgroundWorkerDoWork.
    /// </summary>
    private struct WorkerArguments
    {
      internal System.Collections.Generic.IList<DocumentationItem> ExportItems;
      internal string TargetPath;
    }
  }
}
