namespace BelneVel.Atoms.Actions {
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing.Design;
	using Syritia.ObjectStore.DomainObjects;


  /// <summary>
  /// Meta-Model of a barrier synchronisation object
  /// </summary>
  public interface IBarrier : ISynchronisationObject {
    /// <summary>
    /// List of associated barrier statements
    /// </summary>
    [Association(AssociationRole.Parent, "Barrier")]
    [Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
    IDomainObjectList<IBarrierStatement> BarrierStatements {
      // The string "Barrier" names IBarrierStatement.Barrier; renaming that property requires
      // updating this literal.
      get;
    }
  }
}
