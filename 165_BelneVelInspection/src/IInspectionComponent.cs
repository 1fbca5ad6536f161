namespace BelneVel.Inspection
{
  /// <summary>
  /// Defines a inspection component.
  /// </summary>
  public interface IInspectionComponent
  {
    /// <summary>
    /// Opens the inspection plan management.
    /// </summary>
    /// <param name="context">The context for the inspection plan management (MainMenuCommand or Window).</param>
    /// <param name="parameters">The list of additional parameters.</param>
    void OpenInspectionPlanManagement(object context, params object[] parameters);

    /// <summary>
    /// Opens the project inspection batch execution wizard.
    /// </summary>
    /// <param name="context">The context for the project inspection batch execution wizard.</param>
    /// <param name="parameters">The list of additional parameters.</param>
    void OpenProjectInspectionBatchExecutionWizard(object context, params object[] parameters);
  }
}
