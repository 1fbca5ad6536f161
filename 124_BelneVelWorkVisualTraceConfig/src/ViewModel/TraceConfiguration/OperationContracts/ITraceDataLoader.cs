/*
 * Loads trace configurations and trace features either offline by controller type and version or
 * online from a controller given by IP address.
 */
using BelneVel.Contracts.DeviceInfo;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts
{
  /// <summary>
  /// Loader that loads trace configurations and trace features.
  /// </summary>
  public interface ITraceDataLoader
  {
    void LoadTraceConfiguration();
    void LoadTraceConfigurationOnline(string ipAddress, string fileName, string controllerDisplayName);
    void LoadVersionSpecificFeatures(ControllerType controllerType, string version);
    /// <summary>
    /// Online loading also needs the controller display name and its online version.
    /// </summary>
    void LoadTraceFeaturesOnline(string ipAddress, string controllerDisplayName, ControllerVersionAdapter onlineVersion);
    /// <summary>
    /// Reports as a bool whether features exist for the given controller type and version.
    /// </summary>
    bool CheckIfFeatureExistsForSpecifiedVersion(ControllerType selectedControllerType, string selectedVersion);
  }
}
