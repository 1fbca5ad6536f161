/*
 * A named List<Connection> type that adds only an explicit public parameterless constructor.
 */
using System.Collections.Generic;

using Syritia.SignalConnection;

namespace BelneVel.ProjectGenerator.Implementation
{
    public class SerializedConnectionList : List<Connection>
    {
        public SerializedConnectionList()
        {
        }
    }
}
