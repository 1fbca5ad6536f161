namespace BelneVel.Atoms.Actions {
  using System.Collections.Generic;
  using System.Drawing.Design;

  using Syritia.ObjectStore.DomainObjects;

  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.Atoms.Path;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.Device;

  using BelneVel.Atoms;

  /// <summary>
  /// Meta-model of actions part of Routine
  /// </summary>
  public interface IAction : INamedDomainObject {

    /// <summary>
    /// Condition that has to be fulfilled before the action is executed (assertion on action).
    /// </summary>
    [Persistent]
    string Condition {
      get;
      set;
    }

    /// <summary>
    /// Optional time to wait before the action will be executed.
    /// </summary>
    [Persistent]
    double Delay {
      // A double with no unit stated in this interface.
      get;
      set;
    }

    /// <summary>
    /// If true the execution of the next action will be delayed until the condition is true. Condition must exist!
    /// </summary>
    [Persistent]
    bool WaitForCondition {
      get;
      set;
    }

    /// <summary>
    /// If true the execution of the next action in routine will be delayed until this action will be done. If false, this action
    /// will be executed in an own task thread.
    /// </summary>
    [Persistent]
    bool SynchronousExecution {
      get;
      set;
    }

    /// <summary>
    /// List of statements building this action
    /// </summary>
    [Composition(1, 1)]
    IStatement Statement {
      // Holds a single statement; further statements nest inside it, e.g. through decision
      // branches.
      get;
      set;
    }

    /// <summary>
    /// Corresponding tree node 
    /// </summary>
    [Composition(CompositionRole.Parent)]
    IActionNode ActionNode {
      // No setter: this link is not assigned from the action side.
      get;
    }
  }
}
