/*
 * Declares a statement that is bound to at most one lock and owns a nested statement list, so a
 * lock statement wraps further statements.
 */
namespace BelneVel.Atoms.Actions
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface ILockStatement : IStatement, INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the descendent end paired with ILock.LockStatements; each attribute names the
        /// property on the other type.
        /// </summary>
        [Association(AssociationRole.Descendent, "LockStatements", 0, 1), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        ILock Lock { get; set; }
        [Composition(1, 1), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IStatementList SubStatementList { get; }
    }
}
