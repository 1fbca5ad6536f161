/*
 * Declares a lock as a synchronisation object that lists the lock statements referring to it.
 */
namespace BelneVel.Atoms.Actions
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;
    using System.Drawing.Design;

    public interface ILock : ISynchronisationObject, INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the ancestor end of a two-sided association. Its string names
        /// ILockStatement.Lock, and that property names this list back.
        /// </summary>
        [Association(AssociationRole.Ancestor, "Lock"), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IDomainObjectList<ILockStatement> LockStatements { get; }
    }
}
