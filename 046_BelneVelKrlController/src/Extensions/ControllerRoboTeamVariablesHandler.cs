/*
 * Mirrors one robot's cooperation state into global KRL variables. Setting RobotInterpreter
 * subscribes to that interpreter's motion queue. Each queue change derives the motion master from
 * the current target's linked kinematic base frame. A real change of master rewrites $LK_MASTER
 * and $CR_LK_MASTER and then asks the owner to refresh slave variables. RefreshVariables turns the
 * owner's reachability checks into a bitmask and two flags, and RefreshSlaveVariables looks up the
 * other team members' handlers through the owner to build the slave list and bitmask. Variables
 * missing from the global scope are skipped, and Dispose unsubscribes from the queue.
 */
namespace BelneVel.KrlController.Extensions
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using BelneVel.KrlInterpreter;
  using BelneVel.KrlInterpreter.Memory;
  using BelneVel.KrlInterpreter.Memory.Rules;
  using BelneVel.KrlInterpreter.Motion;
  using BelneVel.KrlInterpreter.MotionExecution;
  using BelneVel.KrlInterpreter.MotionExecution.Commands;

  /// <summary>
  /// Keeps track of the variables used by KRC &lt;=&gt; RoboTeam synchronization.
  /// </summary>
  public class ControllerRoboTeamVariablesHandler : IDisposable
  {
    private readonly IMemoryManager memoryManager;
    private readonly CoopInfo coopInfo;
    private readonly IRoboTeamSyncManager owner;
    private IKrlInterpreter robotInterpreter;
    private bool disposed;
    /// <summary>
    /// Name of the current motion master; it is never null, and empty means no master.
    /// </summary>
    private string motionMaster;

    /// <summary>
    /// Initializes a new instance of the <see cref="ControllerRoboTeamVariablesHandler"/> class.
    /// </summary>
    /// <param name="memoryManager">The <see cref="IMemoryManager"/> to watch.</param>
    /// <param name="coopInfo">The co-op information.</param>
    /// <param name="owner">The <see cref="IRoboTeamSyncManager"/> this handler belongs to.</param>
    public ControllerRoboTeamVariablesHandler(IMemoryManager memoryManager, CoopInfo coopInfo, IRoboTeamSyncManager owner)
    {
      this.memoryManager = memoryManager ?? throw new ArgumentNullException(nameof(memoryManager));
      this.coopInfo = coopInfo ?? throw new ArgumentNullException(nameof(coopInfo));
      this.owner = owner ?? throw new ArgumentNullException(nameof(owner));

      // Starts empty, so the MotionMaster setter treats a first value of null or empty as no
      // change.
      this.motionMaster = string.Empty;
    }

    /// <inheritdoc />
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gets the name of the robot.
    /// </summary>
    public string Name => this.coopInfo.LocalName;

    /// <summary>
    /// Gets or sets the <see cref="IKrlInterpreter"/> of the associated robot.
    /// </summary>
    public IKrlInterpreter RobotInterpreter
    {
      get
      {
        return this.robotInterpreter;
      }
      set
      {
        // Reassigning the same interpreter returns early, which keeps the handler from being
        // subscribed to the event twice.
        if (this.robotInterpreter == value)
        {
          return;
        }

        // Unsubscribe from the old queue before switching, so its changes no longer drive this
        // handler.
        if (this.robotInterpreter != null)
        {
          this.robotInterpreter.MotionQueue.Changed -= this.OnMotionQueueChanged;
        }

        this.robotInterpreter = value;

        if (this.robotInterpreter != null)
        {
          this.robotInterpreter.MotionQueue.Changed += this.OnMotionQueueChanged;
        }

        // Recomputes right away instead of waiting for the next queue change; a null interpreter
        // clears the master.
        this.UpdateMotionMaster();
      }
    }

    /// <summary>
    /// Gets the name of the motion master controller.
    /// </summary>
    public string MotionMaster
    {
      get
      {
        return this.motionMaster;
      }
      private set
      {
        // Null is stored as empty, so null and empty count as the same value.
        var newMotionMaster = value ?? string.Empty;

        if (this.motionMaster == newMotionMaster)
        {
          return;
        }

        this.motionMaster = newMotionMaster;
        // Only a real change gets here; it writes the master variables and triggers the owner's
        // slave refresh.
        this.OnMotionMasterChanged();
      }
    }

    /// <summary>
    /// Refreshes the network availability values for the RoboTeam network.
    /// </summary>
    public void RefreshVariables()
    {
      // The first coop name is skipped in every calculation below.
      var names = this.coopInfo.GetCoopNames().ToArray();

      var pingCoopKrc = this.GetMemoryValue("$PINGCOOPKRC");
      if (pingCoopKrc != null)
      {
        // Bit 0 stays 0, and each later name adds one digit at the front, so names[k] sets bit k.
        // Example: names A, B, C with B reachable and C not give "010", which is 2. More than 31
        // later names make the string longer than 32 digits, which Convert.ToInt32 rejects.
        var binaryString = "0";
        for (var i = 1; i <= names.Length - 1; i++)
        {
          binaryString = this.owner.IsControllerReachable(names[i]) ? "1" + binaryString : "0" + binaryString;
        }

        pingCoopKrc.SetValue(Convert.ToInt32(binaryString, 2), Requesters.System);
      }

      var localNetworkOK = this.GetMemoryValue("$LOCAL_NETWORK_OK");
      // True when any other controller is reachable; with no other names it is false.
      localNetworkOK?.SetValue(names.Skip(1).Any(n => this.owner.IsControllerReachable(n)), Requesters.System);

      var completeNetworkOK = this.GetMemoryValue("$COMPLETE_NETWORK_OK");
      // True when all other controllers are reachable; with no other names, All yields true.
      completeNetworkOK?.SetValue(names.Skip(1).All(n => this.owner.IsControllerReachable(n)), Requesters.System);
    }

    /// <summary>
    /// Refreshed all variables related to the motion synchronization which depends on other robots.
    /// </summary>
    public void RefreshSlaveVariables()
    {
      var lkSlaves = this.GetMemoryValue("$LK_SLAVES");
      var crLkSlaves = this.GetMemoryValue("$CR_LK_SLAVES");

      if (lkSlaves != null)
      {
        var slaves = new StringBuilder();

        // Collects only direct slaves, meaning members whose handler names this robot as motion
        // master, joined as e.g. "R2, R3".
        foreach (var name in this.coopInfo.GetCoopNames().Skip(1))
        {
          if (!this.IsDirectSlave(name))
          {
            continue;
          }

          if (slaves.Length > 0)
          {
            slaves.Append(", ");
          }

          slaves.Append(name);
        }

        lkSlaves.GetValue<IArray>(Requesters.System).SetStringValue(slaves.ToString(), true);
      }

      if (crLkSlaves != null)
      {
        var binaryString = "0";
        // Uses the same bit layout as $PINGCOOPKRC, but sets a bit for direct and indirect slaves
        // alike.
        foreach (var name in this.coopInfo.GetCoopNames().Skip(1))
        {
          binaryString = this.IsSlave(name) ? "1" + binaryString : "0" + binaryString;
        }

        crLkSlaves.SetValue(Convert.ToInt32(binaryString, 2), Requesters.System);
      }
    }

    /// <inheritdoc />
    public override string ToString()
    {
      return $"Name: {this.Name}, MotionMaster: {this.MotionMaster}";
    }

    /// <summary>
    /// Implements the Dispose functionality.
    /// </summary>
    /// <param name="disposing">If true, managed objects will be disposed as well.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Unsubscribes only once and only on an explicit Dispose; the flag is set in either case.
      if (!this.disposed && disposing)
      {
        if (this.robotInterpreter != null)
        {
          this.robotInterpreter.MotionQueue.Changed -= this.OnMotionQueueChanged;
        }
      }

      this.disposed = true;
    }

    /// <summary>
    /// Follows the chain of masters upward from the member's handler and returns true if this robot
    /// appears anywhere on it. Example: R3 follows R2 and R2 follows this robot R1, so R3's master
    /// R2 does not match, R2's handler is looked up, and its master R1 matches. A chain that
    /// reaches an empty master or a lookup returning null gives false.
    /// </summary>
    private bool IsSlave(string teamMemberName)
    {
      var currentMemberName = this.owner.GetVariablesHandlerByName(teamMemberName);
      // The start name counts as visited, so a chain that leads back to it also stops.
      var visitedNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { teamMemberName };
      // A chain of masters that forms a cycle without this robot ends once a name repeats.
      while (currentMemberName != null)
      {
        // This one is a slave.
        if (this.Name.Equals(currentMemberName.MotionMaster, StringComparison.InvariantCultureIgnoreCase))
        {
          return true;
        }

        // Go to the next in the hierarchy and see if this one is a slave of anyone.
        currentMemberName = string.IsNullOrWhiteSpace(currentMemberName.MotionMaster) || !visitedNames.Add(currentMemberName.MotionMaster) ? null : this.owner.GetVariablesHandlerByName(currentMemberName.MotionMaster);
      }

      return false;
    }

    /// <summary>
    /// Checks only the member's own master, case-insensitively, without walking the chain.
    /// </summary>
    private bool IsDirectSlave(string teamMemberName)
    {
      var memberName = this.owner.GetVariablesHandlerByName(teamMemberName);

      // Could not find the member name.
      if (memberName == null)
      {
        return false;
      }

      // This one is a slave.
      if (this.Name.Equals(memberName.MotionMaster, StringComparison.InvariantCultureIgnoreCase))
      {
        return true;
      }

      return false;
    }

    private void OnMotionQueueChanged(object sender, MotionQueueChangedEventArgs e)
    {
      this.UpdateMotionMaster();
    }

    private void UpdateMotionMaster()
    {
      var currentMotionTarget = this.robotInterpreter?.MotionQueue;
      if (currentMotionTarget == null)
      {
        this.MotionMaster = null;
        return;
      }

      // With no current target, the previous master is kept rather than cleared.
      var currentMotion = currentMotionTarget.CurrentTarget;
      if (currentMotion == null)
      {
        return;
      }

      this.MotionMaster = this.GetMasterFromTarget(currentMotion);
    }

    /// <summary>
    /// Follows the command, the Cartesian target, its base frame and that frame's linked kinematic
    /// description. A missing link at any step, or a cooperation index with no usable name, gives
    /// empty, meaning no master.
    /// </summary>
    private string GetMasterFromTarget(IMotionTarget target)
    {
      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      var targetCommand = target.MotionCommand;
      var cartesianTargetDescription = targetCommand?.GetCartesianTargetDescription();
      var baseFrame = cartesianTargetDescription?.BaseFrame;
      var linkedKinematicFrameDescription = baseFrame?.GetLinkedKinematicFrameDescription();

      if (linkedKinematicFrameDescription == null)
      {
        return string.Empty;
      }

      var name = this.coopInfo.GetNameForCoopIndex(linkedKinematicFrameDescription.CooperationIndex);

      if (string.IsNullOrWhiteSpace(name))
      {
        return string.Empty;
      }

      return name;
    }

    private void OnMotionMasterChanged()
    {
      // Each variable absent from the global scope is skipped. Both are rewritten on every change,
      // and then the owner refreshes slave variables, whose result depends on each handler's
      // master.
      var lkMaster = this.GetMemoryValue("$LK_MASTER");
      lkMaster?.GetValue<IArray>(Requesters.System).SetStringValue(this.MotionMaster, true);

      var crLkMaster = this.GetMemoryValue("$CR_LK_MASTER");
      crLkMaster?.SetValue(this.GetLkMasterIndex(this.MotionMaster), Requesters.System);

      this.owner.RefreshSlaveVariables();
    }

    /// <summary>
    /// A blank name and any coop index of 1 or lower map to 0. For example, a master at coop index
    /// 3 gives 3, and one at index 1 gives 0.
    /// </summary>
    private int GetLkMasterIndex(string name)
    {
      if (string.IsNullOrWhiteSpace(name))
      {
        return 0;
      }

      var coopIndex = this.coopInfo.GetCoopIndexForName(name);
      if (coopIndex > 1)
      {
        return coopIndex;
      }

      return 0;
    }

    /// <summary>
    /// Returns null for names not declared in the global scope, so callers can skip them with ?..
    /// </summary>
    private IMemoryValue GetMemoryValue(string name)
    {
      return !this.memoryManager.GetGlobalScope().TryGet(name, out var value) ? null : value;
    }
  }
}
