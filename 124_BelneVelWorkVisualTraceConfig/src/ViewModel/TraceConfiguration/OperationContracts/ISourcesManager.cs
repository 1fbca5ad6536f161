/*
 * Refreshes the configuration sources of the Common page and loads the selected one.
 */
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts
{
  public interface ISourcesManager
  {
    void RefreshSources(ICommonPageViewModel commonPageViewModel);
    /// <summary>
    /// Loading receives the editor view model as well as the Common page view model.
    /// </summary>
    void LoadSelectedSource(ITraceConfigurationViewModel traceConfigurationViewModel, ICommonPageViewModel commonPageViewModel);
  }
}
