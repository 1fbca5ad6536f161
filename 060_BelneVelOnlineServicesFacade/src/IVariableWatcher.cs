/*
 * Declares a contract for a set of tracked data identifiers: callers add or remove identifiers,
 * read their values directly or with a try-style lookup, and receive VariablesChanged
 * notifications, with Start, Stop and Refresh controlling the tracking.
 */
using System;
using System.Collections.Generic;
using BelneVel.Contracts.DataAccess;

namespace BelneVel.OnlineServicesFacade
{
    public interface IVariableWatcher
    {
        event EventHandler<VariablesChangedEventArgs> VariablesChanged;

        ICollection<DataIdentifier> Variables { get; }

        void AddVariable(DataIdentifier dataIdentifier);

        bool Contains(DataIdentifier dataIdentifier);

        DataValue GetVariable(DataIdentifier identifier);

        bool TryGetVariable(DataIdentifier identifier, out DataValue value);

        void Refresh();

        void RemoveVariable(DataIdentifier dataIdentifier);

        void Start();

        void Stop();
    }
}
