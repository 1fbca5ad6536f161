/*
 * Re-runs trace configuration validation when the selected page changes and stores the resulting
 * errors on the shared common page view model, so whatever binds to those errors reflects the
 * configuration as it is now.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands
{
  public class PageSelectionChangedCommand : ParameterlessCommandBase
  {
    private readonly ICommonPageViewModel commonPageViewModel;
    private readonly ITraceConfigurationValidator configValidator;
    private readonly ITraceConfigurationViewModel traceConfigViewModel;

    /// <summary>
    /// All three dependencies are required, and a null one throws ArgumentNullException before any
    /// field is assigned.
    /// </summary>
    public PageSelectionChangedCommand([NotNull] ITraceConfigurationViewModel traceConfigViewModel, [NotNull] ICommonPageViewModel commonPageViewModel, [NotNull] ITraceConfigurationValidator configValidator)
    {
      if (traceConfigViewModel == null)
      {
        throw new ArgumentNullException("traceConfigViewModel must not be null.");
      }

      if (commonPageViewModel == null)
      {
        throw new ArgumentNullException("commonPageViewModel must not be null.");
      }

      if (configValidator == null)
      {
        throw new ArgumentNullException("configValidator must not be null.");
      }

      this.traceConfigViewModel = traceConfigViewModel;
      this.commonPageViewModel = commonPageViewModel;
      this.configValidator = configValidator;
    }

    public override void Execute()
    {
      // The whole error set is replaced rather than merged, so errors that were fixed on the page
      // just left no longer appear on the common page.
      commonPageViewModel.ValidationErrors = this.configValidator.Validate();
    }
  }
}
