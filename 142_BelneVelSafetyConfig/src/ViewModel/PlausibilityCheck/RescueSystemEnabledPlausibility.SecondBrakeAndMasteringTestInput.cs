/*
 * Defines plausibility checks for the second brake output and the mastering test input, plus
 * parameter classes for these and for the rescue system setting. Each parameter class takes the
 * device controller, common safety data, communication interface and product service, and the
 * mastering class also takes global parameters. Every one of these classes rejects null arguments
 * and forwards each property read to those services, so values reflect the configuration at check
 * time. A check returns an empty list when the settings fit. On a mismatch it adds one
 * AutomaticCorrectionPossible result whose solution writes a chosen value into the same
 * IEnumValueData it inspected.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
  public class RescueSystemEnabledPlausibilityParameters : IRescueSystemEnabledPlausibilityParameters
  {
    private readonly ICommonSafetyData commonData;
    private readonly ICommunicationInterface communicationInterface;
    private readonly IDeviceController deviceController;
    private readonly ISafetyProductService safetyProductService;

    public RescueSystemEnabledPlausibilityParameters(IDeviceController deviceController, ICommonSafetyData commonData, ICommunicationInterface communicationInterface,
      ISafetyProductService safetyProductService)
    {
      this.deviceController = deviceController ?? throw new ArgumentNullException(nameof(deviceController));
      this.commonData = commonData ?? throw new ArgumentNullException(nameof(commonData));
      this.communicationInterface = communicationInterface ?? throw new ArgumentNullException(nameof(communicationInterface));
      this.safetyProductService = safetyProductService ?? throw new ArgumentNullException(nameof(safetyProductService));
    }

    /// <summary>
    /// Forwarded to the communication interface for this controller on every read; nothing is
    /// cached by the constructor.
    /// </summary>
    public bool ExistsDeviceForRescueSystemInput => communicationInterface.ExistsDeviceForRescueSystemInput(deviceController);

    public IEnumValueData RescueSystemEnabled => commonData.RescueSystemEnabled;

    public bool SafeOperationOption => safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeOperation);
  }

  public class SecondBrakeEnabledPlausibilityParameters : ISecondBrakeEnabledPlausibilityParameters
  {
    private readonly ICommonSafetyData commonData;
    private readonly ICommunicationInterface communicationInterface;
    private readonly IDeviceController deviceController;
    private readonly ISafetyProductService safetyProductService;

    public SecondBrakeEnabledPlausibilityParameters(IDeviceController deviceController, ICommonSafetyData commonData, ICommunicationInterface communicationInterface,
      ISafetyProductService safetyProductService)
    {
      this.deviceController = deviceController ?? throw new ArgumentNullException(nameof(deviceController));
      this.commonData = commonData ?? throw new ArgumentNullException(nameof(commonData));
      this.communicationInterface = communicationInterface ?? throw new ArgumentNullException(nameof(communicationInterface));
      this.safetyProductService = safetyProductService ?? throw new ArgumentNullException(nameof(safetyProductService));
    }

    public bool ExistsDeviceForSecondBrakeOutput => communicationInterface.ExistsDeviceForSecondBrakeOutput(deviceController);

    public IEnumValueData SecondBrakeEnabled => commonData.SecondBrakeEnabled;

    public bool SafeOperationOption => safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeOperation);
  }

  public class SecondBrakeEnabledPlausibility : IPlausibilityCheck
  {
    private readonly ISecondBrakeEnabledPlausibilityParameters evaluationParameters;

    public SecondBrakeEnabledPlausibility(ISecondBrakeEnabledPlausibilityParameters secondBrakeEnabledPlausibilityParameters)
    {
      evaluationParameters = secondBrakeEnabledPlausibilityParameters ?? throw new ArgumentNullException(nameof(secondBrakeEnabledPlausibilityParameters));
    }

    public IList<IPlausibilityResult> IsValid()
    {
      List<IPlausibilityResult> result = new List<IPlausibilityResult>();
      // A disabled second brake is never reported, so the check only continues when it is on.
      if (!evaluationParameters.SecondBrakeEnabled.CurrentBoolValue)
      {
        return result;
      }

      // Both an output device and the SafeOperation option are required. If either is missing, one
      // result is added whose solution turns the brake off. Example: brake enabled, device present
      // and option absent give one result with goodValue false.
      if (!evaluationParameters.ExistsDeviceForSecondBrakeOutput || !evaluationParameters.SafeOperationOption)
      {
        result.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_SecondBrakeEnabledNotPossible"), PlausibilityType.AutomaticCorrectionPossible,
          new[] { CalculateSolutionForSecondBrake(false) }));
        return result;
      }

      return result;
    }

    /// <summary>
    /// goodValue is captured when the solution is built, so running it later writes that same
    /// value.
    /// </summary>
    private PlausibilitySolution CalculateSolutionForSecondBrake(bool goodValue)
    {
      // Fails without writing if the argument is not an IEnumValueData or SetValue rejects the
      // value; the trace is written only after a successful write.
      bool SetBrakeControl(object rcv)
      {
        IEnumValueData secondBrakeEnabled = rcv as IEnumValueData;
        if (secondBrakeEnabled == null)
        {
          return false;
        }

        if (!secondBrakeEnabled.SetValue(goodValue))
        {
          return false;
        }

        SCHelpers.TraceVerbose($" - Force \"{nameof(ISecondBrakeEnabledPlausibilityParameters.SecondBrakeEnabled)}\" to {goodValue}.");

        return true;
      }

      return new PlausibilitySolution(SetBrakeControl, evaluationParameters.SecondBrakeEnabled);
    }
  }

  public class MasteringTestInputAtCabinetPlausibilityParameters : IMasteringTestInputAtCabinetPlausibilityParameters
  {
    private readonly ICommonSafetyData commonData;
    private readonly ICommunicationInterface communicationInterface;
    private readonly IDeviceController deviceController;
    private readonly ISafetyProductService safetyProductService;
    private readonly ISopGlobalParameter sopGlobalParameters;

    public MasteringTestInputAtCabinetPlausibilityParameters(IDeviceController deviceController,
      ICommonSafetyData commonData,
      ISopGlobalParameter sopGlobalParameters,
      ICommunicationInterface communicationInterface,
      ISafetyProductService safetyProductService)
    {
      this.deviceController = deviceController ?? throw new ArgumentNullException(nameof(deviceController));
      this.commonData = commonData ?? throw new ArgumentNullException(nameof(commonData));
      this.sopGlobalParameters = sopGlobalParameters ?? throw new ArgumentNullException(nameof(sopGlobalParameters));
      this.communicationInterface = communicationInterface ?? throw new ArgumentNullException(nameof(communicationInterface));
      this.safetyProductService = safetyProductService ?? throw new ArgumentNullException(nameof(safetyProductService));
    }

    public bool ExistsDeviceForMasteringTestInputAtCabinet => communicationInterface.ExistsDeviceForMasteringTestInputAtCabinet(deviceController);

    public bool ExistsDeviceForMasteringTestInputByBusInterface =>
      communicationInterface.ExistsDeviceForMasteringTestInputByBusInterface(deviceController);

    /// <summary>
    /// Parsed anew on each read; it throws if the controller's version string is null or malformed.
    /// </summary>
    public Version FirmwareVersion => new Version(deviceController.FirmwareVersion);

    public IEnumValueData MasteringInput => commonData.MasteringInput;

    public uint MasteringInputAtCabinet => sopGlobalParameters.MasteringInputAtCabinet;

    public uint MasteringInputByProfiSafe => sopGlobalParameters.MasteringInputByProfiSafe;

    /// <summary>
    /// Reads SafeOperationEnabled from the common data, not an option flag from the product
    /// service.
    /// </summary>
    public bool SafeMonitoringEnabled => commonData.SafeOperationEnabled.CurrentBoolValue;

    public bool SafeOperationOption => safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeOperation);

    public bool SafeRangeMonitoringOption => safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeRangeMonitoring);
  }

  public class MasteringTestInputAtCabinetPlausibility : IPlausibilityCheck
  {
    private readonly IMasteringTestInputAtCabinetPlausibilityParameters evaluationParameters;

    public MasteringTestInputAtCabinetPlausibility(IMasteringTestInputAtCabinetPlausibilityParameters masteringTestInputAtCabinetPlausibilityParameters)
    {
      evaluationParameters = masteringTestInputAtCabinetPlausibilityParameters ?? throw new ArgumentNullException(nameof(masteringTestInputAtCabinetPlausibilityParameters));
    }

    public IList<IPlausibilityResult> IsValid()
    {
      List<IPlausibilityResult> result = new List<IPlausibilityResult>();

      // Nothing is checked while safe monitoring is off, or when neither SafeOperation nor
      // SafeRangeMonitoring is installed.
      if (!evaluationParameters.SafeMonitoringEnabled)
      {
        return result;
      }

      if (!evaluationParameters.SafeOperationOption && !evaluationParameters.SafeRangeMonitoringOption)
      {
        return result;
      }

      // Reports only when the cabinet input is selected, the controller has no device for it, and
      // a bus interface device exists to switch to; if neither device exists, no result is given.
      // The && chain stops at the first false condition, so later device queries run only when
      // needed.
      if (evaluationParameters.MasteringInput.Value == evaluationParameters.MasteringInputAtCabinet && !evaluationParameters.ExistsDeviceForMasteringTestInputAtCabinet &&
          evaluationParameters.ExistsDeviceForMasteringTestInputByBusInterface)
      {
        // The solution writes MasteringInputByProfiSafe into MasteringInput. Example: suppose
        // MasteringInputAtCabinet is 1, MasteringInputByProfiSafe is 2 and MasteringInput.Value is
        // 1, with no cabinet device but a bus device present; running the solution sets the value
        // to 2.
        result.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_MasteringTestInputAtCabinetNotPossible"), PlausibilityType.AutomaticCorrectionPossible,
          new[] { CalculateSolutionForMasteringInput(evaluationParameters.MasteringInputByProfiSafe) }));
      }

      return result;
    }

    /// <summary>
    /// Follows the same pattern as the brake solution but with a uint target; the local function
    /// returns false if its argument is not an IEnumValueData or SetValue fails.
    /// </summary>
    private PlausibilitySolution CalculateSolutionForMasteringInput(uint goodValue)
    {
      bool SetMasteringInput(object rcv)
      {
        IEnumValueData masteringInput = rcv as IEnumValueData;
        if (masteringInput == null)
        {
          return false;
        }

        if (!masteringInput.SetValue(goodValue))
        {
          return false;
        }

        SCHelpers.TraceVerbose($" - Force \"{nameof(IMasteringTestInputAtCabinetPlausibilityParameters.MasteringInput)}\" to {goodValue}.");

        return true;
      }

      return new PlausibilitySolution(SetMasteringInput, evaluationParameters.MasteringInput);
    }
  }
}
