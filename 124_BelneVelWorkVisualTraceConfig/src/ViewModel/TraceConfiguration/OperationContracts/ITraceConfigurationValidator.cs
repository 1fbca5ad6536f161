namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts
{
  /// <summary>
  /// Component that validates the content of ViewModel as well as its dependencies.
  /// </summary>
    public interface ITraceConfigurationValidator
    {
        /// <summary>
        /// Returns the validation message for the current view model state.
        /// </summary>
        string Validate();
    }
}
