/*
 * Marker subclass serialized as ExternalToolExecution list items.
 */
using System;


namespace BelneVel.DeploymentPackage.OptionPackage.ExternalTools
{
  [Serializable]
  public class ControllerExternalToolExecutionMetaData : BaseExternalToolExecutionMetaData
  {
  }
}
