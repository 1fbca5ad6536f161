/*
 * Holds two plausibility checks on installed safety options and the parameter classes that feed
 * them. The parameter classes query ISafetyProductService each time a property is read; for the
 * kinematic check they also query the device controller and machine data service.
 * CustomerKinematicPlausibility gates on firmware version and installed options before calling
 * HasLandaliaRobot. MultipleOptionsPlausibility counts installed options. Both report results of
 * type Normal with an empty solution array, so neither offers a correction.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
  public class CustomerKinematicPlausibilityParameters : ICustomerKinematicPlausibilityParameters
  {
    private readonly ISafetyProductService safetyProductService;

    public CustomerKinematicPlausibilityParameters(IDeviceController deviceController, ISafetyMachineDataService safetyMachineDataService, ISafetyProductService safetyProductService)
    {
      if (deviceController == null)
      {
        throw new ArgumentNullException(nameof(deviceController));
      }

      if (safetyMachineDataService == null)
      {
        throw new ArgumentNullException(nameof(safetyMachineDataService));
      }

      if (safetyProductService == null)
      {
        throw new ArgumentNullException(nameof(safetyProductService));
      }

      DeviceController = deviceController;
      SafetyMachineDataService = safetyMachineDataService;
      this.safetyProductService = safetyProductService;
    }

    /// <summary>
    /// Exposed as given so the check can query the controller and the machine data service itself.
    /// </summary>
    public IDeviceController DeviceController { get; }

    public ISafetyMachineDataService SafetyMachineDataService { get; }

    public bool SafeOperationOption => safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeOperation);

    public bool SafeRangeMonitoringOption => safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeRangeMonitoring);
  }

  /// <summary>
  /// With firmware below 8.6 and SafeRangeMonitoring or SafeOperation installed, reports a main
  /// kinematic that is not a Landalia robot. There is no automatic correction.
  /// </summary>
  public class CustomerKinematicPlausibility : IPlausibilityCheck
  {
    private readonly ICustomerKinematicPlausibilityParameters evaluationParameters;

    public CustomerKinematicPlausibility(ICustomerKinematicPlausibilityParameters customerKinematicPlausibilityParameters)
    {
      if (customerKinematicPlausibilityParameters == null)
      {
        throw new ArgumentNullException(nameof(customerKinematicPlausibilityParameters));
      }

      evaluationParameters = customerKinematicPlausibilityParameters;
    }

    public IList<IPlausibilityResult> IsValid()
    {
      var result = new List<IPlausibilityResult>();

      // Parsed on each call; a null or malformed FirmwareVersion string makes the constructor
      // throw. Example: "8.5.2" is below 8.6 and the check continues, while "8.6" or "8.6.1"
      // returns the empty list at once.
      Version firmwareVersion = new Version(evaluationParameters.DeviceController.FirmwareVersion);
      if (firmwareVersion >= new Version(8, 6))
      {
        return result;
      }

      // With neither option installed there is nothing to check, and the robot query is skipped.
      if (evaluationParameters.SafeRangeMonitoringOption || evaluationParameters.SafeOperationOption)
      {
        IDeviceController deviceController = evaluationParameters.DeviceController;
        if (!evaluationParameters.SafetyMachineDataService.HasLandaliaRobot(deviceController))
        {
          // The main kinematic is read only to build the message; its DefaultName and the
          // controller's DefaultName are passed as message arguments.
          var robot = evaluationParameters.SafetyMachineDataService.GetMainKinematic(deviceController);
          result.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_OnlySafeSingleBrakeSupported", robot.DefaultName(), deviceController.DefaultName()),
            PlausibilityType.Normal, new PlausibilitySolution[] { }));
        }
      }

      return result;
    }
  }

  public class MultipleOptionsPlausibilityParameters : IMultipleOptionsPlausibilityParameters
  {
    private readonly ISafetyProductService safetyProductService;

    public MultipleOptionsPlausibilityParameters(ISafetyProductService safetyProductService)
    {
      if (safetyProductService == null)
      {
        throw new ArgumentNullException(nameof(safetyProductService));
      }

      this.safetyProductService = safetyProductService;
    }

    /// <summary>
    /// Each property asks the product service again on every read, so the check sees the options
    /// installed at that moment.
    /// </summary>
    public bool SafeOperationOption => safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeOperation);

    public bool SafeRangeMonitoringOption => safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeRangeMonitoring);

    public bool SafeSingleBrakeOption => safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeSingleBrake);
  }

  public class MultipleOptionsPlausibility : IPlausibilityCheck
  {
    private readonly IMultipleOptionsPlausibilityParameters evaluationParameters;

    public MultipleOptionsPlausibility(IMultipleOptionsPlausibilityParameters multipleOptionsPlausibilityParameters)
    {
      if (multipleOptionsPlausibilityParameters == null)
      {
        throw new ArgumentNullException(nameof(multipleOptionsPlausibilityParameters));
      }

      evaluationParameters = multipleOptionsPlausibilityParameters;
    }

    public IList<IPlausibilityResult> IsValid()
    {
      var result = new List<IPlausibilityResult>();

      // Counts SafeOperation, SafeRangeMonitoring and SafeSingleBrake. One option or none passes,
      // and two or three produce a single result. Example: SafeOperation and SafeSingleBrake
      // installed give a counter of 2 and one result.
      int counter = 0;
      if (evaluationParameters.SafeOperationOption)
      {
        counter++;
      }

      if (evaluationParameters.SafeRangeMonitoringOption)
      {
        counter++;
      }

      if (evaluationParameters.SafeSingleBrakeOption)
      {
        counter++;
      }

      if (counter > 1)
      {
        result.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_MoreThanOneSafetyOptionFound"), PlausibilityType.Normal, new PlausibilitySolution[] { }));
      }

      return result;
    }
  }
}
