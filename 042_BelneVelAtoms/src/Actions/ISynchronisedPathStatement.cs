/*
 * Declares a statement that is tied to at most one synchronised path and owns a nested statement
 * list, the same shape as ILockStatement.
 */
namespace BelneVel.Atoms.Actions
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface ISynchronisedPathStatement : IStatement, INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Composition(1, 1), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IStatementList SubStatementList { get; }
        /// <summary>
        /// This is the descendent end paired with ISynchronisedPath.SynchronisedPathStatements; its
        /// setter changes which path the statement refers to.
        /// </summary>
        [Association(AssociationRole.Descendent, "SynchronisedPathStatements", 0, 1), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        ISynchronisedPath SynchronisedPath { get; set; }
    }
}
