/*
 * Reads and writes the two safety IDs held in the device-management data of the shared safety view
 * model. The getters return null when either the data or the ID entry is absent. The setters store
 * the ID as text, save, read back the active ID, and throw a ScriptException on a mismatch or when
 * the device entry is missing.
 */
using BelneVel.SafetyConfig.WorkVisualImpl;
using System;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features
{
  public class CommunicationParameters : ICommunicationParameters
  {
    private readonly ISafetyConfigWorkVisualVM viewModel;
    public CommunicationParameters(ISafetyConfigWorkVisualVM viewModel)
    {
      this.viewModel = viewModel;
    }

    /// <inheritdoc />
    public uint? GetFsoeSafetyId()
    {
      // The null-conditional chain makes a missing device-management record and a missing FSoE
      // entry both yield null instead of throwing.
      return viewModel.DeviceManagementData?.FsoeId?.ActiveSafetyId;
    }

    /// <inheritdoc />
    public uint? GetProfisafeSafetyId()
    {
      return viewModel.DeviceManagementData?.ProfisafeId?.ActiveSafetyId;
    }

    /// <inheritdoc />
    public void SetFsoeSafetyId(uint id)
    {
      var fsoeIdValueDataInternal = viewModel.DeviceManagementData?.FsoeId;
      if (fsoeIdValueDataInternal == null)
      {
        throw new ScriptException($"FSoE device not found.");
      }
      // The ID is written as its decimal text, so 42 is stored as "42".
      fsoeIdValueDataInternal.CurrentValue = id.ToString();
      viewModel.Save();
      this.AssertParameterSetting(fsoeIdValueDataInternal.ActiveSafetyId, id, $"FSoE ID");
    }

    /// <inheritdoc />
    public void SetProfisafeSafetyId(uint id)
    {
      var profisafeIdValueDataInternal = viewModel.DeviceManagementData?.ProfisafeId;
      if (profisafeIdValueDataInternal == null)
      {
        throw new ScriptException($"PROFIsafe device not found.");
      }
      profisafeIdValueDataInternal.CurrentValue = id.ToString();
      viewModel.Save();
      this.AssertParameterSetting(profisafeIdValueDataInternal.ActiveSafetyId, id, $"PROFIsafe ID");
    }

    private void AssertParameterSetting<T>(T currentValue, T expectedValue, string paramName)
    {
      if (!currentValue.Equals(expectedValue))
      {
        throw new ScriptException(
            $"Setting of {paramName} failed. Current value: {currentValue}, expected value: {expectedValue}");
      }
    }
  }
}
