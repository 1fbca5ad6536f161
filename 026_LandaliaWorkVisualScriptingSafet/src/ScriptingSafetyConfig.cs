/*
 * Exposes a device controller's safety configuration to scripts under the extension name "safety".
 * The constructor fetches one view model from the handling component, and every feature object
 * works on that same view model; most features are created on first access. Export to SCG or XML
 * refuses an existing file unless overwrite is set, then checks firmware, activity and
 * plausibility. Import picks its path from the file extension. Non-script exceptions from export,
 * import and reset are replaced by a ScriptException with a short message, while ScriptExceptions
 * pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Parameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.WorkVisualImpl;
using Landalia.WorkVisual.Scripting.SafetyConfig.Features;
using Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo;
using Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxisMonitoring;
using Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters;
using Landalia.Logging;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.XmlExport;
using Syritia.Components;
using System.Linq;
using Landalia.WorkVisual.Scripting.SafetyConfig.Features.HardwareOptions;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.SafetyConfig.XmlImport;
using BelneVel.MadaConfiguration.Interfaces;

namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
  [ScriptExport(typeof(IScriptingSafetyConfig), typeof(ScriptingSafetyConfig))]
  [ScriptExtension(typeof(Extensions), ExtensionName = "safety")]
  [EmbeddedDocumentation("Landalia.WorkVisual.Scripting.SafetyConfig.doc.*", Priority = 20000)]
  public class ScriptingSafetyConfig : ScriptingObject, IScriptingSafetyConfig
  {

    private readonly SafetyConfigHandlingComponent component;
    private readonly IDeviceController deviceController;
    private readonly IDomainObjectService domainObjectService;
    private readonly ISafetyConfigWorkVisualVM viewModel;

    private IAxesInfo axesInfo;
    private IAxisMonitoring axisMonitoring;
    private IBrakingBeforeRestrictedAreas brakingBeforeRestrictedAreas;
    private IGlobalParameters globalParameters;
    private HardwareOptions hardwareOptions;
    private ISafetyProductService safetyProductService;
    private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingSafetyConfig>();

    public ScriptingSafetyConfig(IContainer container, SafetyConfigHandlingComponent component, IDeviceController deviceController, IDomainObjectService domainObjectService)
            : base(container, null)
    {
      // A null device controller or a null component fails construction with a ScriptException;
      // domainObjectService is stored without any check.
      this.deviceController = deviceController ?? throw new ScriptException("The controller has to be activated.");
      this.component = component ?? throw new ScriptException("Safety configuration component not found.");
      this.domainObjectService = domainObjectService;

      // All feature objects share the single view model fetched here, so they read and write the
      // same object.
      viewModel = component.GetViewModel(deviceController);

      // These two features are created at once, while the others are built lazily by their
      // getters.
      CommunicationParameters = new CommunicationParameters(viewModel);
      AxisSetting = new AxisSetting(viewModel);
    }

    #region IScriptingSafetyConfig Members

    /// <inheritdoc />
    public IHardwareOptions HardwareOptions => hardwareOptions ?? (hardwareOptions = new HardwareOptions(viewModel));

    /// <inheritdoc />
    public IAxisSetting AxisSetting { get; }

    /// <inheritdoc />
    public IBrakingBeforeRestrictedAreas BrakingBeforeRestrictedAreas => brakingBeforeRestrictedAreas ?? (brakingBeforeRestrictedAreas = new BrakingBeforeRestrictedAreas(viewModel, logger));

    /// <inheritdoc />
    public ICommunicationParameters CommunicationParameters { get; }

    /// <inheritdoc />
    public void ExportScg(string filePath)
    {
      ExportScg(filePath, false);
    }

    /// <inheritdoc />
    public void ExportScg(string filePath, bool overwrite)
    {
      // ChangeExtension forces the extension, so "out/cfg.txt" becomes "out/cfg.scg", and the
      // existence check applies to that adjusted path.
      string file = Path.ChangeExtension(filePath, "scg");
      if (File.Exists(file) && !overwrite)
      {
        throw new ScriptException($"File '{file}' already exists");
      }

      // The preconditions run after the overwrite check, so an existing file is reported before
      // any controller problem.
      CheckPreconditions();

      try
      {
        viewModel.ExportSafetyProjectToZip(file);
      }
      catch (ScriptException)
      {
        // ScriptExceptions are rethrown unchanged so their messages reach the script; any other
        // exception becomes a generic "Export failed." without the original details.
        throw;
      }
      catch (Exception)
      {
        throw new ScriptException("Export failed.");
      }
    }

    /// <inheritdoc />
    public void ExportXml(string filePath)
    {
      ExportXml(filePath, false);
    }

    /// <inheritdoc />
    public void ExportXml(string filePath, bool overwrite)
    {
      string file = Path.ChangeExtension(filePath, "xml");
      if (File.Exists(file) && !overwrite)
      {
        throw new ScriptException($"File '{file}' already exists");
      }

      CheckPreconditions();

      try
      {
        // The service is built inside the try block, so a view model without the export interface
        // surfaces its own ScriptException, which passes through unchanged.
        var xmlService = GetXmlExportService();
        xmlService.ExportToXml(file);
      }
      catch (ScriptException)
      {
        throw;
      }
      catch (Exception)
      {
        throw new ScriptException("Export failed.");
      }
    }

    /// <inheritdoc />
    public void Import(string path)
    {
      // A missing file raises FileNotFoundException outside the try block, so it is not turned
      // into a ScriptException.
      if (!File.Exists(path))
        throw new FileNotFoundException("Import file not found", path);

      string extension = Path.GetExtension(path);

      try
      {
        // The extension is compared with the two file-type constants, ignoring case; any other
        // extension throws a ScriptException that lists the supported formats.
        if (extension != null && extension.Equals(SafetyConfigConstants.SafetyConfigFiletypeXML, System.StringComparison.OrdinalIgnoreCase))
        {
          ImportXml(path);
        }
        else if (extension != null && extension.Equals(SafetyConfigConstants.SafetyConfigFiletypeSCG, System.StringComparison.OrdinalIgnoreCase))
          ImportScg(path);
        else throw new ScriptException($"The export format '{extension}' is unknown and not supported. Supported formats are '{SafetyConfigConstants.SafetyConfigFiletypeXML}' and '{SafetyConfigConstants.SafetyConfigFiletypeSCG}'");
      }
      catch (ScriptException)
      {
        throw;
      }
      catch (Exception)
      {
        throw new ScriptException("Import failed.");
      }
    }

    /// <inheritdoc />
    public void ActivateSafeMonitoring()
    {
      // Only activation requires an installed safety product; deactivation clears the flag without
      // that check.
      if (InstalledSafetyProduct == SafetyProduct.None)
      {
        throw new ScriptException("No safety option installed.");
      }
      GlobalParameters.SafeMonitoring.Value = true;
    }

    /// <inheritdoc />
    public void DeactivateSafeMonitoring()
    {
      GlobalParameters.SafeMonitoring.Value = false;
    }

    /// <inheritdoc />
    public void ResetAllParameterValuesToDefault()
    {
      try
      {
        // Defaults are applied and then saved, and a non-script failure in either step becomes one
        // generic ScriptException.
        viewModel.ResetAllToDefaults();
        viewModel.Save();
      }
      catch (ScriptException)
      {
        throw;
      }
      catch (Exception)
      {
        throw new ScriptException("Reset parameter values to default failed.");
      }
    }

    /// <inheritdoc />
    public bool IsSafeMonitoringActive => GlobalParameters.SafeMonitoring.Value;

    /// <inheritdoc />
    public SafetyProduct InstalledSafetyProduct
    {
      get
      {
        // The checks run in a fixed order and the first match wins, so with both installed,
        // SafeOperation is reported rather than SafeRangeMonitoring.
        if (SafetyProductService.IsOptionInstalled(SafetyProductEnum.SafeOperation))
        {
          return SafetyProduct.SafeOperation;
        }
        if (SafetyProductService.IsOptionInstalled(SafetyProductEnum.SafeRangeMonitoring))
        {
          return SafetyProduct.SafeRangeMonitoring;
        }
        if (SafetyProductService.IsOptionInstalled(SafetyProductEnum.SafeSingleBrake))
        {
          return SafetyProduct.SafeSingleBrake;
        }
        if (SafetyProductService.IsOptionInstalled(SafetyProductEnum.SafeVelocityMonitoring))
        {
          return SafetyProduct.SafeVelocityMonitoring;
        }
        return SafetyProduct.None;
      }
    }

    /// <inheritdoc />
    public IAxesInfo AxesInfo => axesInfo ?? (axesInfo = new AxesInfo(component));

    /// <inheritdoc />
    public IGlobalParameters GlobalParameters => globalParameters ?? (globalParameters = new GlobalParameters(viewModel));

    /// <inheritdoc />
    public IAxisMonitoring AxisMonitoring => axisMonitoring ?? (axisMonitoring = new AxisMonitoring(viewModel));

    #endregion

    /// <summary>
    /// The product service is created from the component's factory on first use and then reused;
    /// each InstalledSafetyProduct read may query it up to four times.
    /// </summary>
    private ISafetyProductService SafetyProductService => safetyProductService ?? (safetyProductService = component.WorkVisualFactory.CreateSafetyProductService(deviceController));

    private void CheckPreconditions()
    {
      if (string.IsNullOrEmpty(deviceController.FirmwareVersion))
      {
        throw new ScriptException("Controller firmware version not set.");
      }

      if (!domainObjectService.IsActive(deviceController))
      {
        throw new ScriptException("Controller is not active.");
      }

      // Any entry returned by the plausibility check blocks the export.
      if (viewModel.CheckPlausibility(false, string.Empty, string.Empty).Any())
      {
        throw new ScriptException("Safety configuration plausibility check failed.");
      }
    }

    private XmlExportService GetXmlExportService()
    {
      // Export needs the view model to also implement IXmlExportModel; otherwise a ScriptException
      // reports that initialization is not correct.
      if (viewModel is IXmlExportModel xmlExportModel)
        return new XmlExportFactory().GetXmlExportService(xmlExportModel, new SafetyConfigXmlUtil());
      else
        throw new ScriptException("Safety initialization not correct.");
    }

    private XmlImportService GetXmlImportService()
    {
      if (viewModel is IXmlImportModel xmlImportModel)
        return new XmlImportFactory().GetXmlImportService(xmlImportModel, new SafetyConfigXmlUtil());
      else
        throw new ScriptException("Safety initialization not correct.");
    }

    private void ImportScg(string path)
    {
      // SCG import builds its own mediator and repeats the firmware and activity checks against
      // the mediator's controller, but it runs no plausibility check.
      ISafetyConfigMediator mediator = component.WorkVisualFactory.CreateMediator(deviceController);
      IMadaServices madaServices = mediator.MadaServicesFactory.GetMadaServices(mediator.DeviceController);

      if (string.IsNullOrEmpty(mediator.DeviceController.FirmwareVersion))
        throw new ScriptException("Controller firmware version not set.");
      if (!domainObjectService.IsActive(mediator.DeviceController))
        throw new ScriptException("Controller is not active.");

      // The using block disposes the import object whether DoImport returns or throws.
      using (ScgImport import = new ScgImport(mediator, new AtomsElementAccess(madaServices, mediator.DeviceController)))
      {
        import.DoImport(path);
      }
    }

    private void ImportXml(string path)
    {
      // XML import is allowed with three products, so SafeSingleBrake and None are rejected here.
      if (InstalledSafetyProduct != SafetyProduct.SafeRangeMonitoring
                && InstalledSafetyProduct != SafetyProduct.SafeOperation
                && InstalledSafetyProduct != SafetyProduct.SafeVelocityMonitoring)
      {
        throw new ScriptException("XML import is only allowed with installed SafeRangeMonitoring or SafeOperation or SafeVelocityMonitoring option");
      }

      XmlImportService xmlImportService = GetXmlImportService();
      // The export service builds a document of the current configuration, and LoadXml receives it
      // together with the file to import.
      XmlExportService xmlExportService = GetXmlExportService();

      //create a dynamic XDocument contains all data from the SafetyConfiguration
      XDocument configDoc = xmlExportService.CreateXDocument();

      //load the data to be imported from XML
      xmlImportService.LoadXml(path, configDoc);

      var xmlVm = viewModel as IXmlImportModel;
      if (xmlVm == null)
        throw new ScriptException("Failed to load model for XML import.");
      //do the import
      if (xmlImportService.ValidationPassed)
      {
        // This runs only when validation passed; a failed validation imports nothing, saves
        // nothing and throws nothing, so the logged entries are the only report.
        xmlImportService.ImportSafetyProjectFromParseResult(xmlImportService.LastParseResult, new ProgressSink(), xmlVm.GetAllValueData());

        //apply the data to the configuration
        viewModel.Save();
      }

      //info the user
      LogImportInfo(xmlImportService.InfoList);

    }

    private void LogImportInfo(IReadOnlyCollection<Entry> messageList)
    {
      // A null list logs nothing.
      if (messageList == null)
        return;

      // Entries are logged in order of type. Error and Fatal both go to the error log, and any
      // other type that is not Warning goes to the info log.
      foreach (var entry in messageList.OrderBy(e => e.Type))
      {
        switch (entry.Type)
        {
          case EntryType.Warning:
            logger.Warn(entry.ResolvedKey);
            break;
          case EntryType.Error:
            logger.Error(entry.ResolvedKey);
            break;
          case EntryType.Fatal:
            logger.Error(entry.ResolvedKey);
            break;
          default:
            logger.Info(entry.ResolvedKey);
            break;
        }
      }
    }
  }
}
