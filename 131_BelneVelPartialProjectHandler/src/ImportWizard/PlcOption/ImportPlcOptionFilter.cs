/*
 * Implements a four-step import wizard (Start, SelectFile, SelectOption, Finished) for the
 * import/export host, showing one WPF page at a time in an ElementHost with the shared ImportData
 * as its DataContext. NextPage and PreviousPage switch the state and build the page. Entering
 * SelectOption starts reading the file's options, and Finish starts the import and shows the
 * summary page. Every ImportData property change raises StateChanged so the host can re-query the
 * Can* properties.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using BelneVel.CoreUtil.Windows;
using BelneVel.Interfaces.ImportExportWizard;
using Syritia.ObjectStore;
using BelneVel.Common.OptionPackage.Contracts;
using Control = System.Windows.Forms.Control;

namespace BelneVel.PartialProjectHandler.ImportWizard.PlcOption
{
  public class ImportPlcOptionFilter : IImportExportFilter, IDisposable, ISupportCancel
  {
    private bool disposed;

    private ElementHost elementHost;

    public ImportPlcOptionFilter(IObjectStoreManager objectStoreManager, IOptionPackageStore optionPackageStore,
                                 Action importCompleted)
    {
      this.ImportData = new ImportData(DispatcherProxy.Current, objectStoreManager, optionPackageStore,
                                       importCompleted);
      this.ImportData.PropertyChanged += this.OnImportDataPropertyChanged;
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public event EventHandler StateChanged;

    public bool CanDoFinish
    {
      get
      {
        return (this.State == WizardState.SelectOption) && (this.ImportData.SelectedOption != null);
      }
    }

    public bool CanDoNext
    {
      get
      {
        // The comparisons rely on the enum's declaration order. Next is allowed from Start, and
        // from SelectFile only once the debounced check has found the file to exist.
        if(this.State >= WizardState.SelectOption)
        {
          return false;
        }
        if(this.State == WizardState.SelectFile)
        {
          return this.ImportData.ImportFileState == ImportFileState.Exists;
        }
        return true;
      }
    }

    public bool CanDoPrevious
    {
      get
      {
        // Back is blocked at Start and Finished, and also while options are still being read, so a
        // background read is not left running behind the file page.
        if((this.State <= WizardState.Start) || (this.State >= WizardState.Finished))
        {
          return false;
        }
        if((this.State == WizardState.SelectOption) && this.ImportData.IsReadingOptions)
        {
          return false;
        }
        return true;
      }
    }

    public Control CurrentPage
    {
      get
      {
        return this.elementHost;
      }
    }

    public string FormatName { get; } = "PlcOptionImportFilter";

    public bool IsFinished
    {
      get
      {
        return this.State == WizardState.Finished;
      }
    }

    public bool IsLastPage
    {
      get
      {
        return this.State >= WizardState.SelectOption;
      }
    }

    public object[] Parameters { get; set; }

    public ImportExportPrecondition Precondition { get; } = ImportExportPrecondition.ProjectOpen;

    public void Cancel()
    {
      this.DisposeElementHost();
    }

    public void Close()
    {
      this.DisposeElementHost();
    }

    public void Finish()
    {
      // The import runs asynchronously, so NextPage moves to the summary page at once and that
      // page follows IsImporting and the result through its bindings.
      this.ImportData.ExecuteImport();
      this.NextPage();
    }

    public void NextPage()
    {
      switch(this.State)
      {
        case WizardState.Start:
          this.SetState(WizardState.SelectFile, new PlcOptionImportSelectFilePage());
          break;
        case WizardState.SelectFile:
          this.ImportData.StartReadingPlcOptions();
          this.SetState(WizardState.SelectOption, new PlcOptionImportSelectOptionPage());
          break;
        case WizardState.SelectOption:
          this.SetState(WizardState.Finished, new PlcOptionImportSummaryPage());
          break;
        default:
          // Finished has no next page, so a call in that state throws.
          throw new NotSupportedException();
      }
    }

    public void PreviousPage()
    {
      switch(this.State)
      {
        case WizardState.SelectFile:
          // Returning to Start shows no page: SetState disposes the host and raises no
          // StateChanged.
          this.SetState(WizardState.Start, null);
          break;
        case WizardState.SelectOption:
          this.SetState(WizardState.SelectFile, new PlcOptionImportSelectFilePage());
          break;
        default:
          throw new NotSupportedException();
      }
    }

    public bool CanCancel
    {
      get
      {
        // Cancel is refused while either background operation is running, because their completion
        // handlers still update ImportData.
        return !this.ImportData.IsReadingOptions && !this.ImportData.IsImporting;
      }
    }

    public ImportData ImportData { get; private set; }

    internal WizardState State { get; private set; }

    protected virtual void Dispose(bool disposing)
    {
      if(!this.disposed)
      {
        if(disposing)
        {
          this.ImportData.PropertyChanged -= this.OnImportDataPropertyChanged;
          this.ImportData.Dispose();
        }
      }
      this.disposed = true;
    }

    protected virtual void OnStateChanged()
    {
      var handler = this.StateChanged;
      if(handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    private void DisposeElementHost()
    {
      if(this.elementHost == null)
      {
        return;
      }
      // The child is detached before disposal and the host is unparented afterwards, which
      // separates the WPF page from the Windows Forms host.
      this.elementHost.Child = null;
      this.elementHost.Dispose();
      this.elementHost.Parent = null;
      this.elementHost = null;
    }

    private void OnImportDataPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnStateChanged();
    }

    private void SetState(WizardState state, FrameworkElement stateControl)
    {
      this.State = state;
      // A null control means the state has no page. Only a new page raises StateChanged, which
      // tells the host that CurrentPage has changed.
      if(stateControl == null)
      {
        this.DisposeElementHost();
      }
      else
      {
        stateControl.DataContext = this.ImportData;
        this.elementHost = new ElementHost {AutoSize = true, Child = stateControl};
        this.OnStateChanged();
      }
    }

    /// <summary>
    /// The order of the members is significant because the Can* and IsLastPage properties compare
    /// states with &lt; and &gt;=.
    /// </summary>
    internal enum WizardState
    {
      Start,

      SelectFile,

      SelectOption,

      Finished
    }
  }
}
