/*
 * Switches the braking-before-restricted-areas feature on or off through the shared safety view
 * model and reports its state. Activation checks that the feature is available and may be
 * configured, and returns early if it is already active. It then sets the enabled flag, checks
 * that the flag took effect, logs a warning if the configuration is not valid, and saves.
 * Deactivation saves first and then checks that the flag cleared.
 */
using BelneVel.SafetyConfig.WorkVisualImpl;
using Landalia.Logging;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features
{
  public class BrakingBeforeRestrictedAreas : IBrakingBeforeRestrictedAreas
  {
    private readonly ISafetyConfigWorkVisualVM viewModel;
    private readonly ILogger logger;
    public BrakingBeforeRestrictedAreas(ISafetyConfigWorkVisualVM viewModel, ILogger logger)
    {
      this.viewModel = viewModel;
      this.logger = logger;
    }

    /// <inheritdoc />
    public void Activate()
    {
      if (!viewModel.BrakeBeforeRestrictedAreasData.IsAvailable)
      {
        throw new ScriptException("Feature Braking before restricted areas is only available with SRM or SOP.");
      }
      if (!viewModel.BrakeBeforeRestrictedAreasData.IsConfigurationAllowed)
      {
        throw new ScriptException("Safe monitoring has to be active in order to used Braking before restricted areas.");
      }
      // When the feature is already active, the method returns without writing or saving, so
      // repeated calls change nothing.
      if (viewModel.BrakeBeforeRestrictedAreasData.IsActivated)
      {
        return;
      }
      viewModel.BrakeBeforeRestrictedAreasData.Enabled.CurrentBoolValue = true;
      if (!viewModel.BrakeBeforeRestrictedAreasData.IsActivated)
      {
        throw new ScriptException("Activation of braking before restricted areas failed.");
      }

      // An invalid configuration only logs a warning, and the activation is still saved after it.
      if (!viewModel.BrakeBeforeRestrictedAreasData.IsConfigurationValid)
      {
        logger.Warn("The current kinematic does not support Braking before restricted areas.");
      }

      viewModel.Save();
    }

    /// <inheritdoc />
    public void Deactivate()
    {
      // If there is no enabled parameter, there is nothing to switch off, so the method returns
      // without error.
      if (viewModel.BrakeBeforeRestrictedAreasData.Enabled == null)
      {
        return;
      }
      if (!viewModel.BrakeBeforeRestrictedAreasData.IsActivated)
      {
        return;
      }

      viewModel.BrakeBeforeRestrictedAreasData.Enabled.CurrentBoolValue = false;
      viewModel.Save();

      if (viewModel.BrakeBeforeRestrictedAreasData.IsActivated)
      {
        throw new ScriptException("Deactivation of braking before restricted areas failed.");
      }
    }

    /// <inheritdoc />
    public bool IsActive => viewModel.BrakeBeforeRestrictedAreasData.IsActivated;
  }
}
