/*
 * Writes per-axis safety parameters into the shared safety view model and saves. It then reads
 * each value back and throws a ScriptException when the stored value differs from the requested
 * one.
 */
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features
{
  public class AxisSetting : IAxisSetting
  {
    private readonly ISafetyConfigWorkVisualVM viewModel;
    public AxisSetting(ISafetyConfigWorkVisualVM viewModel)
    {
      this.viewModel = viewModel;
    }

    /// <inheritdoc />
    public void SetAxisBrakeTime(int axisIndex, uint newValue)
    {
      // The axis index is not checked before use, and the new value is written before Save runs.
      viewModel.AxisData.Axes[axisIndex].BrakeTime.Value = newValue;
      viewModel.Save();
      // Reading back after Save confirms that the view model kept the exact value; a rejected or
      // altered value becomes a ScriptException that names the parameter.
      this.AssertParameterSetting(viewModel.AxisData.Axes[axisIndex].BrakeTime.Value, newValue, "AxisBrakeTime");
    }

    /// <inheritdoc />
    public void SetAxisMaximumVelocityT1(int axisIndex, double newValue)
    {
      viewModel.AxisData.Axes[axisIndex].ReducedVelocityT1.Value = newValue;
      viewModel.Save();
      this.AssertParameterSetting(viewModel.AxisData.Axes[axisIndex].ReducedVelocityT1.Value, newValue, "AxisMaxVelocityT1");
    }

    /// <summary>
    /// Uses Equals on the current value, so doubles must match exactly, with no tolerance.
    /// </summary>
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
