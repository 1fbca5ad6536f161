/*
 * Saves trace configurations from the editor view model under a file name for a configuration
 * source. Two Save overloads differ only in their flags, and SaveAs takes just a new file name.
 * Every method reports its outcome as a bool.
 */
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts
{
  using TraceConfiguration = BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration;
  public interface ITraceConfigurationSaver
    {
        /// <summary>
        /// The three flags choose whether to ask about validation results, whether to collect view
        /// model changes into the configuration first, and whether to activate it online.
        /// </summary>
        bool Save(ITraceConfigurationViewModel traceConfigurationViewModel, string fileName, TraceConfiguration traceConfiguration, ConfigurationSource configurationSource, bool askForValidationResult, bool collectViewModelChanges, bool activateTraceConfigurationOnline);
        /// <summary>
        /// Saves after asking about validation errors; without changes only when saveIfNotChanged
        /// is set. wipeNonNecessaryItems rebuilds modules and triggers from the pages.
        /// </summary>
        bool Save(ITraceConfigurationViewModel traceConfigurationViewModel, string fileName, TraceConfiguration traceConfiguration, ConfigurationSource configurationSource, bool saveIfNotChanged, bool wipeNonNecessaryItems);
        /// <summary>
        /// Unlike Save, receives no configuration or source, only the view model and the new file
        /// name.
        /// </summary>
        bool SaveAs(ITraceConfigurationViewModel traceConfigurationViewModel, string newFileName);
    }
}
