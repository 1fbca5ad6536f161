using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// An item holding one or more identifiers.
    /// </summary>
    public interface IIdentifiable
    {
        /// <summary>
        /// Number of identifiers held; Id returns a single identifier of them.
        /// </summary>
        int Count { get; }

        IKrlIdentifier Id { get; }

        void AddId(IKrlIdentifier id);

        /// <summary>
        /// Looks up one identifier by name.
        /// </summary>
        IKrlIdentifier GetId(string name);

        IList<IKrlIdentifier> GetIds();

        void Remove(IKrlIdentifier id);
    }
}
