/*
 * Loads and saves connection descriptions as a whole collection in one call.
 */
using System.Collections.Generic;
using BelneVel.WorkOnline.Connections;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IConnectionPersistence
    {
        IEnumerable<ConnectionDescription> Load();
        void Save(IEnumerable<ConnectionDescription> connectionDescriptions);
    }
}
