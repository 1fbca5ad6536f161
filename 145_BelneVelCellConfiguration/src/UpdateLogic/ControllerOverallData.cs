using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.CellConfiguration.UpdateLogic
{
  /// <summary>
  /// All informations of controllers in a network necessary for the network update feature. 
  /// </summary>
  public class ControllerOverallData
  {
    /// <summary>
    /// Gets or sets the index of the team.
    /// </summary>
    public int? TeamIndex { get; set; }
    /// <summary>
    /// Gets or sets the team.
    /// </summary>
    public IRoboTeam Team { get; set; }
    /// <summary>
    /// Gets or sets the network.
    /// </summary>
    public IRobotsNetwork Network { get; set; }
    /// <summary>
    /// Gets or sets the motion master relations.
    /// </summary>
    public IList<MotionMasterRelation> MotionMasterRelations { get; set; }
    /// <summary>
    /// Gets or sets the attached_ to relations.
    /// </summary>
    public List<AttachedToRelation> AttachedToRelations { get; set; }
    /// <summary>
    /// Gets or sets the controller connections.
    /// </summary>
    public IList<ControllerConnection> ControllerConnections { get; set; }
    /// <summary>
    /// Gets or sets the semaphore connections.
    /// </summary>
    public IList<SemaphoreConnection> SemaphoreConnections { get; set; }
    /// <summary>
    /// Gets or sets a flag, indicating if the controller is the time master.
    /// </summary>
    public bool IsTimeMaster { get; set; }
    /// <summary>
    /// Gets or sets the safety master controller.
    /// </summary>
    public IDeviceController SafetyMaster { get; set; }
    /// <summary>
    /// Gets or sets the index of the safety master slave.
    /// </summary>
    public int SafetyMasterSlaveIndex { get; set; }
    /// <summary>
    /// Gets or sets the safety slaves.
    /// </summary>
    public IList<IDeviceController> SafetySlaves { get; set; }
    /// <summary>
    /// Gets or sets the safety used drive numbers.
    /// </summary>
    public IList<SafetyUsedDriveNumber> SafetyUsedDriveNumbers { get; set; }
  }
}
