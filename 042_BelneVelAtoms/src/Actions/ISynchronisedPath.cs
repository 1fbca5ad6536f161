/*
 * Declares a synchronisation object that lists the synchronised path statements referring to it,
 * in the same way ILock lists its lock statements.
 */
namespace BelneVel.Atoms.Actions
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface ISynchronisedPath : ISynchronisationObject, INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the ancestor end of the association; ISynchronisedPathStatement.SynchronisedPath
        /// names this list back.
        /// </summary>
        [Association(AssociationRole.Ancestor, "SynchronisedPath"), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IDomainObjectList<ISynchronisedPathStatement> SynchronisedPathStatements { get; }
    }
}
