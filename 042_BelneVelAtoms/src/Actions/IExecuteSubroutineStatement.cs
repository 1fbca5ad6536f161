namespace BelneVel.Atoms.Actions {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing.Design;

  using Syritia.ObjectStore.DomainObjects;

  /// <summary>
  /// Meta-model of statements that execute path indetifier by references (like UID).
  /// </summary>
  [Obsolete("Not used anymore. Will be removed in 3.0.")]
  public interface IExecuteSubroutineStatement : IStatement {
    /// <summary>
    /// List of arguments asocioated to created subroutine call.
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    IDomainObjectList<ICallParameter> Parameters {
      // Every use of this Obsolete interface raises compiler warning CS0618.
      get;
    }
    /// <summary>
    /// Corresponding subroutine
    /// </summary>
    [Association(1, 1)]
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    ICommandSubroutineDescription Subroutine {
      // Same shape as IExecuteCommandStatement.Command.
      get;
      set;
    }
  }
}
