/*
 * Lets an object set and return its state as an opaque memento, using a domain object manager in
 * both directions.
 */
namespace BelneVel.CodeGeneration
{
    using JetBrains.Annotations;
    using Syritia.ObjectStore.DomainObjects;

    public interface IMemento
    {
        void SetMemento([NotNull] object memento, [NotNull] IDomainObjectManager translator);
        [CanBeNull]
        object GetMemento([NotNull] IDomainObjectManager translator);
    }
}
