namespace BelneVel.Atoms.Actions {
	using System.ComponentModel;
	using System.Drawing.Design;
	using BelneVel.Atoms.Path;
	using Syritia.ObjectStore.DomainObjects;

  /// <summary>
  /// KC Barrier Statement
  /// </summary>
  public interface IBarrierStatement : IStatement {
    /// <summary>
    /// Gets or sets information if the execution flow continues 
    /// in the case if a different path waits on the same barrier
    /// </summary>
    [Persistent]
    bool NoWait {
      // Read together with the Barrier association below.
      get;
      set;
    }
    /// <summary>
    /// Path synchronisation barrier
    /// </summary>
    [Association(AssociationRole.Child, "BarrierStatements", 0, 1)]
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    IBarrier Barrier {
      // The string "BarrierStatements" names IBarrier.BarrierStatements; both ends must keep
      // matching names.
      get;
      set;
    }
  }
}
