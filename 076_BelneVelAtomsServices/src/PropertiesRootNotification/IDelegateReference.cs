/*
 * Holds a callback Target and its IsAlive state, checks it against a changed domain object, and
 * invokes it with the change type.
 */
using System;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.PropertiesRootNotification
{
    public interface IDelegateReference
    {
        bool IsAlive { get; }
        Delegate Target { get; }
        bool MatchedSignature(IDomainObject changedObject);
        void Call(IDomainObject parameter, PropertyChangeType changeType);
    }
}
