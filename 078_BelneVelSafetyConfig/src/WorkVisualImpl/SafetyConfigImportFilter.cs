/*
 * Runs a wizard that imports a safety configuration file into the selected device controller,
 * either as an SCG file or as an XML file compared against the current configuration. CurrentStep
 * goes from 0 to 5. NextPage swaps the hosted WPF page (controller selector, then path selector),
 * and at step 2 it runs PrepareImport and then ImportSafetyConfig, which together leave the wizard
 * at step 4 or 5. Only the ConfigPath change handler sets isScgImport or isXmlImport, and the Can*
 * properties read those flags and the Visibility state to enable buttons. Messages gathered in
 * InfoMessages flow to ParseMessageCollection and the component's message logs, and a "sim"
 * parameter set skips the pages and imports directly.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows;
  using System.Windows.Forms;
  using System.Windows.Forms.Integration;
  using Syritia.Components;
  using Syritia.UIFramework;
  using BelneVel.Atoms.Device;
  using BelneVel.AFApplicationCore;
  using BelneVel.AtomsServices;
  using BelneVel.Common.ResourceAccess;
  using BelneVel.Common.ViewModel;
  using BelneVel.CoreUtil.ExceptionHandling;
  using BelneVel.CoreUtil.Logging;
  using BelneVel.Interfaces.ImportExportWizard;
  using BelneVel.SafetyConfig.Common;
  using BelneVel.SafetyConfig.Resources;
  using BelneVel.SafetyConfig.SafetyProducts;
  using BelneVel.SafetyConfig.ViewModel;
  using BelneVel.SafetyConfig.ViewModel.Interfaces;
  using BelneVel.SafetyConfig.WorkVisualImpl.XmlImport;
  using BelneVel.SafetyConfig.WorkVisualImpl.ScgImport;
  using BelneVel.SafetyConfig.WorkVisualView;
  using BelneVel.SafetyConfig.XmlExport;
  using BelneVel.SafetyConfig.XmlImport;
  using BelneVel.WorkVisualCommonUI;

  public class SafetyConfigImportFilter : ImportExportFilterBase, IDisposable
  {
    #region Fields

    /// <summary>
    /// Parse message page, bound to ParseMessageCollection and hosted through
    /// ParseInfoPageHostControl.
    /// </summary>
    protected readonly ParseInfoPage ParseInfoPage;

    protected readonly ElementHost ParseInfoPageHostControl;

    private readonly IResourceAccessor resources;

    private readonly IMessageLogger safetyConfigWorkVisualMessageLog;

    private bool disposed;

    /// <summary>
    /// Single WinForms host returned by CurrentPage; its Child is replaced on each page change. It
    /// is null before step 1 and again after going back to step 0.
    /// </summary>
    private ElementHost elementHost;

    /// <summary>
    /// Set only by the ConfigPath change handler, which clears both flags first, so at most one of
    /// the two flags is true.
    /// </summary>
    private bool isScgImport;

    private bool isXmlImport;

    /// <summary>
    /// Backing field for the lazily created XmlImportService; CanDoFinish reads it directly so that
    /// it does not create the service.
    /// </summary>
    private XmlImportService xmlImportService;

    #endregion Fields

    #region Constructors and Destructors

    /// <summary>
    /// Wires the import page to this filter, creates the parse message view and subscribes to
    /// property changes so that each new ConfigPath is classified.
    /// </summary>
    public SafetyConfigImportFilter(SafetyConfigHandlingComponent component, IResourceAccessor resources) :
      base(component)
    {
      this.resources = resources;

      this.ImportExportPage.DataContext = this;

      this.ParseMessageCollection = new MessageCollection(component);

      this.ParseInfoPage = new ParseInfoPage { DataContext = this.ParseMessageCollection };

      this.ParseInfoPageHostControl = WpfEditorComponent<WPFViewBase>.CreateElementHost(this.ParseInfoPage);

      this.PropertyChanged += this.SafetyConfigImportFilterPropertyChanged;

      this.safetyConfigWorkVisualMessageLog = component.WorkVisualMessageLog;
    }

    /// <summary>
    /// Same wiring as the constructor above, but resources stays null, so the Entry objects built
    /// later receive a null accessor.
    /// </summary>
    public SafetyConfigImportFilter(SafetyConfigHandlingComponent component) : base(component)
    {
      this.ImportExportPage.DataContext = this;

      this.ParseMessageCollection = new MessageCollection(component);

      this.ParseInfoPage = new ParseInfoPage { DataContext = this.ParseMessageCollection };

      this.ParseInfoPageHostControl = WpfEditorComponent<WPFViewBase>.CreateElementHost(this.ParseInfoPage);

      this.PropertyChanged += this.SafetyConfigImportFilterPropertyChanged;

      this.safetyConfigWorkVisualMessageLog = component.WorkVisualMessageLog;
    }

    #endregion Constructors and Destructors

    #region Properties

    public override bool CanDoNext
    {
      get
      {
        // Any warning or error that is not Collapsed, including Hidden, disables Next on every
        // step.
        if (this.ShowWarnings != Visibility.Collapsed || this.ShowError != Visibility.Collapsed)
        {
          return false;
        }

        switch (this.CurrentStep)
        {
          case 0: return true;
          // Step 1 needs a selected controller, step 2 a recognised file and no visible messages,
          // and step 3 a validated XML file. Steps 4 and 5 fall to the default and return false.
          case 1: return this.CanDoNextFromPage1();
          case 2: return this.CanDoNextFromPage2();
          case 3: return this.CanDoNextFromPage3();
          default: return false;
        }
      }
    }

    public override bool CanDoPrevious
    {
      get { return this.CurrentStep > 0; }
    }

    public override bool CanDoFinish
    {
      get
      {
        // Finish needs a recognised file kind. For XML it also needs the last parse result to be
        // Ok or OkWithDifferences, and the null check on the field avoids creating the service.
        if (!this.isScgImport && !this.isXmlImport)
        {
          return false;
        }

        bool correctStep = this.CurrentStep == 3 && this.ShowError != Visibility.Visible;
        if (this.isScgImport)
        {
          return correctStep;
        }

        bool xmlImportResultOk = this.xmlImportService?.LastParseResult != null && (this.XmlImportService.LastParseResult.Result == ResultType.Ok || this.XmlImportService.LastParseResult.Result == ResultType.OkWithDifferences);
        return correctStep && xmlImportResultOk;
      }
    }

    public override Control CurrentPage
    {
      get { return this.elementHost; }
    }

    public override string FilterCaptionKey
    {
      get { return "ImportFilterCaption"; }
    }

    public override string FormatName
    {
      get { return "SafetyConfigImport"; }
    }

    public override bool IsFinished
    {
      // Step 5 is reached only through the final increment in ImportSafetyConfig.
      get { return this.CurrentStep == 5; }
    }

    public override bool IsLastPage
    {
      // Steps 4 and 5 both count as last, so Cancel logs nothing once the import has run.
      get { return this.CurrentStep >= 4; }
    }

    public MessageCollection ParseMessageCollection { get; }

    public override ImportExportPrecondition Precondition
    {
      get
      {
        // Import is refused when the cell has no controllers or when any controller has an empty
        // ActiveDevices list.
        if (this.Component.TheCell.DeviceControllers.Count == 0)
        {
          return ImportExportPrecondition.SafetyPresent;
        }

        if (this.Component.TheCell.DeviceControllers.Any(c => c.ActiveDevices.Count == 0))
        {
          return ImportExportPrecondition.SafetyPresent;
        }

        return ImportExportPrecondition.Ok;
      }
    }

    public override string SelectFileMessageKey
    {
      get { return "ImportFileSelectMessage"; }
    }

    public override FilterType Type
    {
      get { return FilterType.Import; }
    }

    public override void Cancel()
    {
      if (this.IsLastPage)
      {
        return;
      }

      // Keeps a key already set by a failed or refused step and falls back to the generic cancel
      // message otherwise.
      if (this.SingleMessageKey == null)
      {
        this.SingleMessageKey = "ImportCancelledMessage";
      }

      this.Component.WorkVisualMessageLog.AddInfo(this.SingleMessageKey);
    }

    public override void Close()
    {

    }

    public override void Finish()
    {
    }

    public override void NextPage()
    {
      // With Parameters[0] == "sim", the wizard pages are skipped and the import runs at once from
      // the parameter values.
      if (this.IsSimImport())
      {
        this.ExecuteImportCommand();
        return;
      }

      try
      {      
        switch (this.CurrentStep)
        {
            case 0:
            this.LoadControllerSelectorPage();
            this.IncreaseStep(1);
            break;
          case 1:
            this.LoadPathSelectorPage();
            this.IncreaseStep(1);
            break;
          case 2:
            // PrepareImport moves the step by one or two, then ImportSafetyConfig adds one more.
            // For example, an SCG import goes 2 → 4 → 5.
            this.PrepareImport();
            this.ImportSafetyConfig();
            break;
          default:
            // Step 3 and above have no Next action; the exception lands in the catch below.
            throw new InvalidOperationException();
        }
      }
      catch (Exception e)
      {
        // Any failure, including the exception that LoadPathSelectorPage throws when no controller
        // is selected, returns the wizard to the controller selector at step 1. ShowError is set
        // to Visible, which blocks Next until it is cleared.
        var innerControl = new ControllerSelectorForImportExportPage();
        innerControl.DataContext = this.Component;
        if (this.elementHost == null)
        {
            this.elementHost = new ElementHost();
        }
        this.elementHost.Child = innerControl;
        this.elementHost.AutoSize = true;
        this.elementHost.Dock = DockStyle.Fill;
        this.CurrentStep = 1;
        this.InfoMessages.Add(new Entry(new ParseResult.MessageEntry("Error", e.Message), EntryType.Error, this.resources));
        this.ShowError = Visibility.Visible;
      }
    }

    public override void PreviousPage()
    {    
      // Going back from steps 3, 4 or 5 always lands on the path selector at step 2. For example,
      // from 5 the step becomes 5 - 3 = 2.
      switch (this.CurrentStep)
      {
          case 1:
            // Dropping the host leaves CurrentPage null at step 0, and step 0 → 1 creates it
            // again.
            this.elementHost = null;
            this.CurrentStep--;
            break;
          case 2:
            this.LoadControllerSelectorPage();
            this.CurrentStep--;
            break;
          case 3:
            // LoadPathSelectorPage can throw here, and PreviousPage has no catch, so the exception
            // goes to the caller.
            this.LoadPathSelectorPage();
            this.CurrentStep--;
            break;
          case 4:
            this.LoadPathSelectorPage();
            this.CurrentStep -= 2;
            break;
          case 5:
            this.LoadPathSelectorPage();
            this.CurrentStep -= 3;
            break;
          // Step 0 has no previous page.
          default:
            throw new InvalidOperationException();
      }
    }

    #endregion Public Methods and Overrides

    #region Properties

    private ISafetyProductService SafetyProductService { get; set; }

    /// <summary>
    /// Gets the XmlExport model.
    /// </summary>
    /// <value>
    /// The XML export model.
    /// </value>
    private IXmlExportModel XmlExportModel
    {
      get { return this.Component.CurrentViewModel as IXmlExportModel; }
    }

    /// <summary>
    /// Gets the XmlImport model.
    /// </summary>
    /// <value>
    /// The XML import model.
    /// </value>
    private IXmlImportModel XmlImportModel
    {
      get { return this.Component.CurrentViewModel as IXmlImportModel; }
    }

    private XmlImportService XmlImportService
    {
      get
      {
        // Created once with the import model and XML util current at first access. Later changes
        // to CurrentViewModel do not reach the cached service.
        if (this.xmlImportService == null)
        {
          // Create the XmlImportService using the factory.
          this.xmlImportService = new XmlImportFactory().GetXmlImportService(this.XmlImportModel, this.SafetyConfigXmlUtil);
        }

        return this.xmlImportService;
      }
    }

    #endregion Properties

    #region Implemented Interfaces

    #region IDisposable

    /// <summary>
    /// Disposes the specified components.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion IDisposable

    #endregion Implemented Interfaces

    #region Methods

    /// <summary>
    /// Runs the chosen import and always advances the step, even on failure or early return. Errors
    /// are turned into LocalizableException and rethrown only after the step change, so NextPage's
    /// catch then resets the wizard to step 1.
    /// </summary>
    internal void ImportSafetyConfig()
    {
      LocalizableException importException = null;

      try
      {
        if (this.isScgImport)
        {
          // Import as SCG
          this.ExecuteScgImportCommand(this.Component.SelectedController, this.ConfigPath);
        }
        else if (!this.ShowDiffViewAndImportXml())
        {
          // A declined or empty XML import still passes through the finally block. The message key
          // was already set by ShowDiffViewAndImportXml.
          return;
        }
      }
      catch (SafetyConfigException exception)
      {
        importException = CreateLocalizableException(exception);
      }
      catch (Exception exception)
      {
        SCHelpers.LogException("The safety configuration import failed!", exception);

        // Unexpected errors are logged in full, and the caller sees only the generic localized
        // key.
        importException = CreateLocalizableException("ImportFailedMessage");
      }
      finally
      {
        this.ShowMessageMode = Visibility.Visible;
        this.CurrentStep++;
      }

      if (importException != null)
      {
        throw importException;
      }

      this.SingleMessageKey = ("ImportSuccessfullMessage");
    }

    /// <summary>
    /// Parses the selected XML file against an XDocument built from the controller's current
    /// configuration. It returns true only when the import service reports no Error or Hint
    /// entries, and every path refreshes the visible messages.
    /// </summary>
    internal bool LoadXml()
    {
      this.InfoMessages = new List<Entry>();

      // the last selected safety configuration should be shown
      if (this.XmlExportModel == null)
      {
        // With no export model current, an editor component is loaded so that an export model can
        // supply the comparison document.
        this.Component.LoadEditorComponent(null);
      }

      using (this.Component.UiFramework.DisplayWaitCursor())
      {
        try
        {
          var base2FexportService = new XmlExportFactory().GetXmlExportService(this.XmlExportModel, new SafetyConfigXmlUtil());
          var newDoc = base2FexportService.CreateXDocument();

          this.XmlImportService.LoadXml(this.ConfigPath, newDoc);
          this.SetDirectMessage();

          // Warnings and Info entries do not make the load fail, but PrepareImport still treats
          // any message as a reason to stop at step 3.
          return this.XmlImportService.InfoList.Count(x => x.Type.Equals(EntryType.Error) || x.Type.Equals(EntryType.Hint)) <= 0;

        }
        catch (Exception ex)
        {
          // Replaces any partial messages with one error that carries the exception text.
          this.InfoMessages = new List<Entry>
          {
            new ErrorEntry(new ParseResult.MessageEntry("Error_UnknownError", ex.Message), resources)
          };
          this.SetDirectMessage();
        }
      }

      return false;
    }

    /// <summary>
    /// The disposed flag makes repeated calls harmless. Only the page host is released.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (this.disposed)
      {
        return;
      }

      if (disposing)
      {
        this.elementHost?.Dispose();
      }

      this.disposed = true;
    }

    private bool CanDoNextFromPage1()
    {
      // Requires at least one controller whose ActiveDevices list is non-null, plus a chosen
      // controller.
      return this.Component.TheCell.DeviceControllers.Any(x => x.ActiveDevices != null) && this.Component.SelectedController != null;
    }

    private bool CanDoNextFromPage2()
    {
      // Blocks Next while any message is shown or when the path did not classify as SCG or XML.
      return this.ShowError != Visibility.Visible && this.ShowMessageMode != Visibility.Visible && this.ShowWarnings != Visibility.Visible && (this.isXmlImport || this.isScgImport);
    }

    private bool CanDoNextFromPage3()
    {
      return this.isXmlImport && this.XmlImportService.ValidationPassed;
    }

    /// <summary>
    /// An empty path fails without a warning. A missing file sets a warning that names only its
    /// file name.
    /// </summary>
    private bool CheckFileExists(string configPath)
    {
      if (string.IsNullOrEmpty(configPath))
      {
        return false;
      }

      if (!System.IO.File.Exists(configPath))
      {
        string fileName = System.IO.Path.GetFileName(this.ConfigPath);

        if (!string.IsNullOrEmpty(fileName))
        {
          this.WarningMessage = string.Format(SafetyConfigWorkVisual.Error_XMLFileMissing, fileName);
        }

        return false;
      }

      return true;
    }

    /// <summary>
    /// Parameters[1] must be an IDeviceController and Parameters[2] the file path. The branch below
    /// depends on isScgImport or isXmlImport, which only the ConfigPath change handler sets.
    /// </summary>
    private void ExecuteImportCommand()
    {
      var controller = this.Parameters?[1] as IDeviceController;
      if (controller == null)
      {
        throw new ArgumentException("The second parameter value has to be the device controller.", nameof(this.Parameters));
      }

      var filePath = this.Parameters?[2] as string;
      if (filePath == null)
      {
        throw new ArgumentException("The third parameter value has to be the file path.", nameof(this.Parameters));
      }

      this.ConfigPath = filePath;

      if (this.isScgImport)
      {
        this.ExecuteScgImportCommand(controller, filePath);
      }
      else if (this.isXmlImport)
      {
        this.ExecuteXmlImportCommand(controller, filePath);
      }
      else
      {
        throw new InvalidOperationException();
      }
    }

    private void ExecuteScgImportCommand(IDeviceController controller, string path)
    {
      new ImportSafetyConfigAsScgCommand(this.Component).Handle(controller, path);
    }

    private void ExecuteXmlImportCommand(IDeviceController controller, string path)
    {
      new ImportSafetyConfigAsXmlCommand(this.Component).Handle(controller, path);
    }

    private void IncreaseStep(int i)
    {
      this.CurrentStep += i;
    }

    private bool IsSimImport()
    {
      var type = this.Parameters?[0] as string;
      return type != null && type == "sim";
    }

    /// <summary>
    /// Creates the host on first use and shows the controller list bound to the component.
    /// </summary>
    private void LoadControllerSelectorPage()
    {
      var view = new ControllerSelectorForImportExportPage();
      view.DataContext = this.Component;
      if (this.elementHost == null)
      {
          this.elementHost = new ElementHost();
      }
      this.elementHost.Child = view;
      this.elementHost.AutoSize = true;
      this.elementHost.Dock = DockStyle.Fill;
    }

    private void LoadPathSelectorPage()
    {
      // Records the error, then throws so that NextPage's catch resets the wizard to the
      // controller selector.
      if (this.Component.SelectedController == null)
      {
        this.ShowError = Visibility.Visible;
        this.InfoMessages.Add(new Entry(new ParseResult.MessageEntry("Error", "ImportError_NoSelectedDeviceController"),
          EntryType.Error, this.resources));

        this.SingleMessageKey = "ImportError_NoSelectedDeviceController";
        throw new ArgumentNullException();
      }

      // The product service belongs to the selected controller and later decides whether XML
      // import is allowed.
      this.SafetyProductService = this.Component.WorkVisualFactory.CreateSafetyProductService(this.Component.SelectedController);

      this.ShowMessageMode = Visibility.Collapsed;

      var pathSelectorPage = new ImportExportPage { DataContext = this };
      // Assumes elementHost already exists, which holds because the controller selector page is
      // always shown first.
      this.elementHost.Child = pathSelectorPage;
    }

    /// <summary>
    /// Picks the step before the import runs. SCG goes to 4. XML goes to 3 when loading fails or
    /// produced messages, and to 4 when it loaded cleanly.
    /// </summary>
    private void PrepareImport()
    {
      if (this.isScgImport)
      {
        this.CurrentStep += 2;
      }

      if (this.isXmlImport)
      {
        if (!this.LoadXml())
        {
          this.CurrentStep++;
        }
        else if (this.InfoMessages.Count > 0)
        {
          this.CurrentStep++;
        }
        else
        {
          this.CurrentStep += 2;
        }
      }
    }

    private void SafetyConfigImportFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Each new path clears the import kind and messages, then classifies the file by its
      // lower-cased extension.
      if (e.PropertyName.Equals("ConfigPath"))
      {
        this.isScgImport = false;
        this.isXmlImport = false;
        this.WarningMessage = null;
        this.InfoMessage = null;

        if (!this.CheckFileExists(this.ConfigPath))
        {
          return;
        }

        if (System.IO.Path.GetExtension(this.ConfigPath.ToLowerInvariant()) == SafetyConfigConstants.SafetyConfigFiletypeSCG)
        {
          this.isScgImport = true;
          this.InfoMessage = string.Format(SafetyConfigWorkVisual.Info_ScgImport);
        }
        else if (System.IO.Path.GetExtension(this.ConfigPath.ToLowerInvariant()) == SafetyConfigConstants.SafetyConfigFiletypeXML)
        {
          // Created here when the path is set before any path selector page has loaded.
          if (this.SafetyProductService == null)
          {
            this.SafetyProductService = (this.Component.WorkVisualFactory.CreateSafetyProductService(this.Component.SelectedController));
          }

          // XML import needs at least one of the EXM, All or Sco options installed; otherwise only
          // a warning is set and the file kind stays unrecognised.
          if (!this.SafetyProductService.IsOptionInstalled(SafetyProductEnum.EXM) &&
              !this.SafetyProductService.IsOptionInstalled(SafetyProductEnum.All) &&
              !this.SafetyProductService.IsOptionInstalled(SafetyProductEnum.Sco))
          {
            this.WarningMessage = SafetyConfigWorkVisual.AllowXmlImportForOptions;
          }
          else
          {
            this.isXmlImport = true;
          }
        }
        else
        {
            // Shows the text after the last dot as the unsupported type. For example, "cfg.txt"
            // gives "txt", and a path with no dot shows the whole path.
            var warningMessage = this.ConfigPath.Split('.');
            var warningString = warningMessage.ToList().Last();
            this.WarningMessage = string.Format(SafetyConfigWorkVisual.Error_UnsupportedFileType, warningString);
        }
      }
    }

    private void SetDirectMessage()
    {
      // The configuration is fetched for the selected controller, and the returned value is not
      // used here.
      this.Component.GetSafetyConfiguration(Component.SelectedController);
      if (this.XmlImportService != null && this.XmlImportService.InfoList != null)
      {
        this.InfoMessages.AddRange(new List<Entry>(this.XmlImportService.InfoList));
      }

      // Passes a copy to the parse page so that later changes to InfoMessages do not change the
      // displayed list.
      this.ParseMessageCollection.SetInfoMessages(new List<Entry>(this.InfoMessages));
      this.WriteInfoToMessageWindow();
    }

    private bool ShowDiffView(ParseResult result, IIndexedResourceAccessor resources, IIndexedResourceAccessor workVisualResources, IXmlImportParameterSet xmlImportParameterSet)
    {
      var news = new DiffView();
      news.DataContext = new DiffViewModel(result, resources, workVisualResources, xmlImportParameterSet);
      news.ShowInTaskbar = false;
      var newsD = TheApplication.ShowWpfDialog(news);
      // The dialog result is a nullable bool, so both a closed and a rejected dialog count as
      // declined.
      return newsD == true;
    }

    private bool ShowDiffViewAndImportXml()
    {
      var progress = this.Component.GetService(typeof(IProgress)) as IProgress;
      var uiFramework = this.Component.GetService(typeof(IUIFramework2)) as IUIFramework2;
      var viewModel = this.Component.GetViewModel(null);

      // Asserts the current model is in the Ok state before any parsed data is applied.
      this.XmlImportModel.AssertViewModelState(SafetyConfigState.Ok);

      ParseResult parseResult = this.XmlImportService.LastParseResult;
      if (parseResult == null)
      {
        throw new ArgumentNullException("Can't parse the XML");
      }

      // An identical file is reported and treated as a non-error stop, not as a failure.
      if (parseResult.Result == ResultType.NoDifference)
      {
        this.safetyConfigWorkVisualMessageLog.AddInfo("ThereAreNoDifferencesNothingToImport");
        this.ShowMessageMode = Visibility.Visible;
        this.SingleMessageKey = "ThereAreNoDifferencesNothingToImport";
        return false;
      }

      // Every result other than Ok or OkWithDifferences throws a localized error, which
      // ImportSafetyConfig rethrows after advancing the step.
      if (parseResult.Result != ResultType.Ok && parseResult.Result != ResultType.OkWithDifferences)
      {
        throw new LocalizableException(new MessageInfo(ExceptionSource.WorkVisualUI, 916));
      }

      var currentViewModel = this.Component.CurrentViewModel;

      if (!this.ShowDiffView(parseResult, currentViewModel.Resources, currentViewModel.WorkVisualResources, this.XmlImportService.XmlImportParameterSet))
      {
        this.safetyConfigWorkVisualMessageLog.AddInfo("ImportCancelledMessage");
        this.ShowMessageMode = Visibility.Visible;
        this.SingleMessageKey = "ImportCancelledMessage";
        return false;
      }

      // When applying the parsed data fails, the cancel key is set but nothing is written to the
      // message log.
      if (!this.XmlImportService.ImportSafetyProjectFromParseResult(parseResult, progress, this.XmlImportModel.GetAllValueData()))
      {
        this.ShowMessageMode = Visibility.Visible;
        this.SingleMessageKey = "ImportCancelledMessage";
        return false;
      }

      // The data is already applied at this point. Plausibility findings only change the messages
      // and log an error, and the method returns false.
      if (currentViewModel.CheckPlausibility(true, string.Empty, string.Empty).Any())
      {
        this.ShowMessageMode = Visibility.Visible;
        this.SingleMessageKey = string.Format(SafetyConfigWorkVisual.PlausibilityErrorFound, this.Component.SelectedController);
       
        this.safetyConfigWorkVisualMessageLog.AddError("ImportWithErrorsMessage");

        return false;
      }

      this.safetyConfigWorkVisualMessageLog.AddInfo("ImportSuccessfullMessage");

      // The UI service may be absent because it is obtained with an as-cast.
      if (uiFramework != null)
      {
        uiFramework.StatusText = SafetyConfigWorkVisual.StatusReady;
      }

      return true;
    }

    private void WriteInfoToMessageWindow()
    {
      // Writes a header with the file path, then Info, Warning and Error entries in that order.
      // Hint entries are logged as errors.
      if (this.InfoMessages == null || this.InfoMessages.Count == 0)
      {
        return;
      }
      
      this.Component.CommonMessageLog.AddInfo("Info_ParseFile", this.ConfigPath);

      foreach (var info in this.InfoMessages.Where(x => x.Type == EntryType.Info))
      {
        this.Component.CommonMessageLog.AddInfo(info.MessageEntry.Key, info.MessageEntry.Parameter);
      }

      foreach (var info in this.InfoMessages.Where(x => x.Type == EntryType.Warning))
      {
        this.Component.CommonMessageLog.AddWarning(info.MessageEntry.Key, info.MessageEntry.Parameter);
      }

      foreach (var info in this.InfoMessages.Where(x => x.Type == EntryType.Error || x.Type == EntryType.Hint))
      {
        this.Component.CommonMessageLog.AddError(info.MessageEntry.Key, info.MessageEntry.Parameter);
      }
    }

    #endregion Methods
  }

}
