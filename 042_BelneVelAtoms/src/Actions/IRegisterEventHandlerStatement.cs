/*
 * Declares a statement whose only data beyond IStatement is a persisted Subscribe flag.
 */
namespace BelneVel.Atoms.Actions
{
    using Syritia.ObjectStore.DomainObjects;
    using System.ComponentModel;

    public interface IRegisterEventHandlerStatement : IStatement, INamedDomainObject, IDomainObject, INotifyPropertyChanged
    {
        [Persistent]
        bool Subscribe { get; set; }
    }
}
