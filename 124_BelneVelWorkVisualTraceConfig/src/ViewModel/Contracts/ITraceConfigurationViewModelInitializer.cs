namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts
{
  /// <summary>
  /// ViewModel framework initializer Interface.
  /// </summary>
  public interface ITraceConfigurationViewModelInitializer
  {
    /// <summary>
    /// Provides an execution order for initializers.<br /> 
    /// Lower values will be executed earlier.<br /> 
    ///  Values below zero are reserved for framework initializers.
    /// </summary>
    int ExecutionOrder { get; }

    /// <summary>
    /// Called within Init(). This method should contain the initialization logic. <br />
    /// </summary>
    void Initialize();

    /// <summary>
    /// Resets the system to a "default" state. <br />
    /// </summary>
    void Reset();
  }
}
