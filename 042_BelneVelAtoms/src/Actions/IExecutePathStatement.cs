namespace BelneVel.Atoms.Actions {
  using System.ComponentModel;
  using System.Drawing.Design;
  using BelneVel.Atoms.Path;
  using Syritia.ObjectStore.DomainObjects;

  /// <summary>
  /// Meta-model of statements that execute path indetifier by references (like UID).
  /// </summary>
  public interface IExecutePathStatement : IStatement {
    /// <summary>
    /// Corresponding path of transformation root
    /// </summary>
    [Association(1, 1), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    IPath Path {
      // Referenced by association here, while ICell.Paths holds paths as a Composition.
      get;
      set;
    }
  }
}
