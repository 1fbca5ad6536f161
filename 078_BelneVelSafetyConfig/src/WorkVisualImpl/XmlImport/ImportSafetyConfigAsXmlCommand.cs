/*
 * Runs an XML import of a safety configuration for one device controller. It exports the current
 * configuration as an XDocument, loads the file together with it to get a parse result, and then
 * applies that result to the view model. A failed load is logged to the WorkVisual message log and
 * raised as a SafetyConfigException. An unchanged or unloadable result only adds a warning to the
 * common log. After applying, a plausibility check decides whether success is reported and the
 * status text is reset.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl.XmlImport
{
    using System;
    using System.Linq;
    using Syritia.Components;
    using Syritia.UIFramework;
    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.Resources;
    using BelneVel.SafetyConfig.ViewModel;
    using BelneVel.SafetyConfig.XmlExport;
    using BelneVel.SafetyConfig.XmlImport;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    /// <summary>
    /// The command responsible for initiating importing the xml file.
    /// </summary>
    public sealed class ImportSafetyConfigAsXmlCommand
    {
        private readonly SafetyConfigHandlingComponent component;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportSafetyConfigAsXmlCommand"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public ImportSafetyConfigAsXmlCommand(SafetyConfigHandlingComponent component)
        {
            this.component = component ?? throw new ArgumentNullException(nameof(component));
        }

        /// <summary>
        /// Handles executing importing the xml file.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="filePath">The file path.</param>
        public void Handle(IDeviceController deviceController, string filePath)
        {
            var viewModel = this.component.GetViewModel(deviceController);

            // The import only proceeds from a view model asserted to be in state Ok.
            viewModel.AssertViewModelState(SafetyConfigState.Ok);

            // On a failed load, only the Error and Warning entries of InfoList are logged, by
            // their resolved keys, before the exception is thrown. If the load failed only because
            // LastParseResult is null, no entry may be logged at all.
            if (!LoadXmlAndCompareCurrentConfig(filePath, viewModel, out var xmlImportService))
            {
                xmlImportService.InfoList.Where(x => x.Type.Equals(EntryType.Error) || x.Type.Equals(EntryType.Warning)).Select(error => error.ResolvedKey).ForEach(error => this.component.WorkVisualMessageLog.AddError(error));

                throw new SafetyConfigException(SafetyConfigWorkVisual.ImportFailedMessage);
            }

            // DataEqual and LoadError end the import with a warning and no change. Ok and
            // DataNotEqual go on to apply the result. SchemaError, ReadOnly and any other value
            // raise a LocalizableException.
            switch (xmlImportService.LastParseResult.Result)
            {
                case ResultType.DataEqual:
                    this.component.CommonMessageLog.AddWarning("ThereAreNoDifferencesNothingToImport");
                    return;
                case ResultType.LoadError:
                    this.component.CommonMessageLog.AddWarning("ImportErrorNothingToImport");
                    return;
                case ResultType.Ok:
                case ResultType.DataNotEqual:
                    break;
                case ResultType.SchemaError:
                case ResultType.ReadOnly:
                default:
                    throw new LocalizableException(new MessageInfo(ExceptionSource.SafetyConfig, 916));
            }

            if (!ExecuteAndValidateImport(viewModel, xmlImportService))
            {
                return;
            }

            this.component.WorkVisualMessageLog.AddInfo("ImportSuccessfullMessage");

            // The status text is set only when the component offers an IUIFramework2 service.
            if (this.component.GetService(typeof(IUIFramework2)) is IUIFramework2 uiFramework)
            {
                uiFramework.StatusText = SafetyConfigWorkVisual.StatusReady;
            }
        }

        private static bool LoadXmlAndCompareCurrentConfig(string filePath, ISafetyConfigWorkVisualVM viewModel, out XmlImportService xmlImportService)
        {
            // The view model must implement both IXmlImportModel and IXmlExportModel. If it does
            // not, an InvalidOperationException reaches the caller of Handle instead of a false
            // result.
            if (!(viewModel is IXmlImportModel xmlImportModel))
            {
                throw new InvalidOperationException("View model for xml import not available for given device controller.");
            }

            if (!(viewModel is IXmlExportModel xmlExportModel))
            {
                throw new InvalidOperationException("View model for xml export not available for given device controller.");
            }

            xmlImportService = new XmlImportFactory().GetXmlImportService(xmlImportModel, new SafetyConfigXmlUtil());

            var exportService = new XmlExportFactory().GetXmlExportService(xmlExportModel, new SafetyConfigXmlUtil());

            try
            {
                // LoadXml receives the file together with this export of the current
                // configuration. Any exception while exporting or loading is turned into a false
                // result.
                var configFileXDocument = exportService.CreateXDocument();

                xmlImportService.LoadXml(filePath, configFileXDocument);
            }
            catch (Exception)
            {
                return false;
            }

            // A successful load needs no Error or Warning entry and a non-null LastParseResult, so
            // a single warning is enough to fail it.
            return xmlImportService.InfoList.Count(x => x.Type.Equals(EntryType.Error) || x.Type.Equals(EntryType.Warning)) <= 0 && xmlImportService.LastParseResult != null;
        }

        private bool ExecuteAndValidateImport(ISafetyConfigWorkVisualVM viewModel, XmlImportService xmlImportService)
        {
            // The whole parse result is applied with all of the view model's value data, and a
            // false result is logged as a cancelled import.
            if (!xmlImportService.ImportSafetyProjectFromParseResult(xmlImportService.LastParseResult, null, ((IXmlImportModel)viewModel).GetAllValueData()))
            {
                this.component.WorkVisualMessageLog.AddError("ImportCancelledMessage");
                return false;
            }

            // Any plausibility message after applying counts the import as failed, so no success
            // message or status update follows.
            if (viewModel.CheckPlausibility(true, string.Empty, string.Empty).Any())
            {
                this.component.WorkVisualMessageLog.AddError("ImportWithErrorsMessage");
                return false;
            }

            return true;
        }
    }
}
