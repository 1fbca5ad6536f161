namespace BelneVel.Atoms.Actions {
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing.Design;

  using Syritia.ObjectStore.DomainObjects;

  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.Atoms.Path;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.Device;

  using BelneVel.Atoms;  
  /// <summary>
  /// Meta-model for decision nodes. It is part of a subroutine
  /// </summary>
  public interface IDecisionStatement : IStatement {

    /// <summary>
    /// Atomic template, whose value should be evaluated
    /// </summary>
    [Association(1, 1)]
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    IDomainProperty DecisionParameter {
      // Read through IDomainProperty, the same type a call parameter's Target uses.
      get;
      set;
    }

    /// <summary>
    /// List of statements executed depending on the value of workpiece name
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<IStatement> BranchStatements {
      // Holds IStatement, so branches can contain further decisions or any other statement type.
      get;
    }
  }
}
