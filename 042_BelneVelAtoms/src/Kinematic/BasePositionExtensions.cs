using System;
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// Named-object members of positions (every position is a named domain object).
    /// </summary>
    public static class BasePositionExtensions
    {
        /// <summary>
        /// The objects of the given type that refer to the position.
        /// </summary>
        public static IList<IDomainObject> GetCustomers(this IBasePosition position, Type type)
        {
            return ((INamedDomainObject)position).GetCustomers(type);
        }
    }
}
