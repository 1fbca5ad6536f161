/*
 * Defines plausibility checks on the cartesian monitoring setting, a check that reports nothing,
 * and a parameters class that reads its values from common safety data, axis data, the machine
 * data service and the device controller. A check reads CartesianMonitoringEnabled through the
 * parameters interface. On a mismatch it returns a PlausibilityResult whose PlausibilitySolution
 * wraps a local function that writes the wanted value back into that same IEnumValueData. The
 * parameter properties are computed on each read, so a check sees the current configuration rather
 * than values captured at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
  /// <summary>
  /// Returns a new empty list on every call, so it never contributes a result when run alongside
  /// other checks.
  /// </summary>
  public class EvaluatesAlwaysToTruePlausibility : IPlausibilityCheck
  {
    public IList<IPlausibilityResult> IsValid()
    {
      return new List<IPlausibilityResult>();
    }
  }

  public class CartesianMonitoringEnabledPlausibility : IPlausibilityCheck
  {
    private readonly ICartesianMonitoringEnabledPlausibilityParameters evaluationParameters;

    public CartesianMonitoringEnabledPlausibility(ICartesianMonitoringEnabledPlausibilityParameters cartesianMonitoringEnabledPlausibilityParameters)
    {
      if (cartesianMonitoringEnabledPlausibilityParameters == null)
      {
        throw new ArgumentNullException(nameof(cartesianMonitoringEnabledPlausibilityParameters));
      }

      evaluationParameters = cartesianMonitoringEnabledPlausibilityParameters;
    }

    /// <summary>
    /// Gives one automatically correctable result when CartesianMonitoringEnabled is false, with a
    /// solution that sets it to true; when the setting is true the list stays empty.
    /// </summary>
    public IList<IPlausibilityResult> IsValid()
    {
      var result = new List<IPlausibilityResult>();

      bool cartesianMonitoringEnabledValue = evaluationParameters.CartesianMonitoringEnabled.CurrentBoolValue;

      if (!cartesianMonitoringEnabledValue)
      {
        result.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_DhParametersPresentThereforeCartesianMonitoringMustBeEnabled"), PlausibilityType.AutomaticCorrectionPossible,
          new[] { CalculateSolutionForCartesianMonitoring(true) }));
      }

      return result;
    }

    /// <summary>
    /// goodValue is captured by the local function, so the value written is fixed when the solution
    /// is built, not when it runs.
    /// </summary>
    private PlausibilitySolution CalculateSolutionForCartesianMonitoring(bool goodValue)
    {
      // Returns false without writing if its argument is not an IEnumValueData or SetValue rejects
      // the value, and traces only after a successful write.
      bool SetCartesianMonitoring(object rcv)
      {
        IEnumValueData cartesianMonitoring = rcv as IEnumValueData;
        if (cartesianMonitoring == null)
        {
          return false;
        }

        if (!cartesianMonitoring.SetValue(goodValue))
        {
          return false;
        }

        SCHelpers.TraceVerbose($" - Force \"{nameof(ICartesianMonitoringEnabledPlausibilityParameters.CartesianMonitoringEnabled)}\" to {goodValue}.");

        return true;
      }

      return new PlausibilitySolution(SetCartesianMonitoring, evaluationParameters.CartesianMonitoringEnabled);
    }

    /// <summary>
    /// Compares the current setting with the value HasLandaliaRobot requires and adds at most one
    /// result. Example: HasLandaliaRobot true and the setting false picks the Mandatory key with a
    /// solution that writes true; the reverse picks NotPossible and writes false.
    /// </summary>
    private void CheckPlausibilityFor83(bool cartesianMonitoringEnabledValue, IList<IPlausibilityResult> errors)
    {
      bool requiredCartesianMonitoringValue = evaluationParameters.HasLandaliaRobot;

      if (requiredCartesianMonitoringValue != cartesianMonitoringEnabledValue)
      {
        string errorString;
        if (requiredCartesianMonitoringValue)
        {
          errorString = @"Plausi_CartesianMonitoringEnabledMandatory";
        }
        else
        {
          errorString = @"Plausi_CartesianMonitoringEnabledNotPossible";
        }

        errors.Add(new PlausibilityResult(new PlausibilityErrorInfo(errorString), PlausibilityType.AutomaticCorrectionPossible,
          new[] { CalculateSolutionForCartesianMonitoring(requiredCartesianMonitoringValue) }));
      }
    }
  }

  /// <summary>
  /// Every constructor argument except landaliaEnvironment is rejected when null.
  /// landaliaEnvironment is stored as given.
  /// </summary>
  public class CartesianMonitoringEnabledPlausibilityParameters : ICartesianMonitoringEnabledPlausibilityParameters
  {
    private readonly string dataDirectory;
    private readonly IDeviceController deviceController;
    private readonly IKernelSystemProvider kernelSystemProvider;
    private readonly ISafetyMachineDataService safetyMachineDataService;
    private readonly ISafetyAxisData axisData;
    private readonly ICommonSafetyData commonData;
    private readonly string configDirectory;

    public CartesianMonitoringEnabledPlausibilityParameters(IDeviceController deviceController, ICommonSafetyData commonData, ISafetyAxisData axisData, LandaliaEnvironment landaliaEnvironment,
      IKernelSystemProvider kernelSystemProvider, ISafetyMachineDataService safetyMachineDataService, string dataDirectory, string configDirectory)
    {
      if (commonData == null)
      {
        throw new ArgumentNullException(nameof(commonData));
      }

      if (axisData == null)
      {
        throw new ArgumentNullException(nameof(axisData));
      }

      if (deviceController == null)
      {
        throw new ArgumentNullException(nameof(deviceController));
      }

      if (kernelSystemProvider == null)
      {
        throw new ArgumentNullException(nameof(kernelSystemProvider));
      }

      if (safetyMachineDataService == null)
      {
        throw new ArgumentNullException(nameof(safetyMachineDataService));
      }

      if (dataDirectory == null)
      {
        throw new ArgumentNullException(nameof(dataDirectory));
      }

      if (configDirectory == null)
      {
        throw new ArgumentNullException(nameof(configDirectory));
      }

      this.commonData = commonData;
      this.axisData = axisData;
      this.deviceController = deviceController;
      this.kernelSystemProvider = kernelSystemProvider;
      this.safetyMachineDataService = safetyMachineDataService;
      this.dataDirectory = dataDirectory;
      this.configDirectory = configDirectory;
      this.LandaliaEnvironment = landaliaEnvironment;

      // A null dataDirectory was already rejected above, so this is false only for an empty
      // string.
      ValidationIsPossible = !string.IsNullOrEmpty(dataDirectory);
    }

    public IEnumValueData CartesianMonitoringEnabled => commonData.CartesianMonitoringEnabled;

    /// <summary>
    /// Fixed values: zero such axes and parameters present, whatever the configuration.
    /// </summary>
    public uint CountOfDenavitHartenbergAxes => 0;

    public uint CountOfSafetyProjectAxes => GetCountOfEnabledRobotAxes();

    public bool DenavitHartenbergParametersExist => true;

    public bool HasLandaliaRobot => safetyMachineDataService.HasLandaliaRobot(deviceController);

    public bool IsFirmwareVersion83
    {
      get
      {
        // Throws if FirmwareVersion is null or not a valid version string. Example: "8.3.7" gives
        // true, while "8.30" has minor 30 and gives false.
        Version version = new Version(deviceController.FirmwareVersion);
        return version.Major == 8 && version.Minor == 3;
      }
    }

    public LandaliaEnvironment LandaliaEnvironment { get; }

    public bool ValidationIsPossible { get; }

    /// <summary>
    /// Example: "8.2.9" is below 8.3 and gives true; "8.3" and "8.3.0" give false.
    /// </summary>
    private bool IsFirmwareVersion82 => new Version(deviceController.FirmwareVersion) < new Version("8.3");

    private uint GetCountOfEnabledRobotAxes()
    {
      IKinematicMachine robot = safetyMachineDataService.GetMainKinematic(deviceController);
      // Counts non-simulated axes whose RobotName equals the main kinematic's DisplayName. With no
      // main kinematic every axis fails the filter and the count is 0. Example: three real axes
      // and one simulated axis on the main robot, plus two axes of another robot, give 3.
      return (uint)axisData.Axes.Where(ax => robot != null && ax.RobotName.Equals(robot.DisplayName)).Where(rax => !rax.IsSimulatedAxis).Count();
    }
  }
}
