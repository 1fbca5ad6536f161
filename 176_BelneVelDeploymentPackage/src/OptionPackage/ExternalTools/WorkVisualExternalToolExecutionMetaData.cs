using System;


namespace BelneVel.DeploymentPackage.OptionPackage.ExternalTools
{
  /// <summary>
  /// Carries no members of its own; the type only selects the "WorkVisualExternalToolExecution"
  /// element name.
  /// </summary>
  [Serializable]
  public class WorkVisualExternalToolExecutionMetaData : BaseExternalToolExecutionMetaData
  {
  }
}
