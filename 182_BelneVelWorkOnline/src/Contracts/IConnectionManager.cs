/*
 * Lists available connection descriptions, turns a description into a connection target, and
 * raises an event when the active target changes.
 */
using System;
using System.Collections.Generic;
using BelneVel.WorkOnline.Connections;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IConnectionManager
    {
        event EventHandler ActiveConnectionChanged;
        IConnectionTarget AddConnectionTarget(ConnectionDescription connectionDescription);
        IConnectionTarget GetActiveConnectionTarget();
        IEnumerable<ConnectionDescription> GetAvailableConnections();
    }
}
