using System;
using System.Collections.Generic;
using System.Linq;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// 	This attribute is attached to concrete statement classes to
    /// 	specify additional python identifiers, that can also be used as statement type name
    /// 	for the given statement.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PythonIdentifierAttribute : Attribute
    {
        /// <summary>
        /// The first identifier is required; additional ones may be omitted or null, giving a list
        /// of one.
        /// </summary>
        public PythonIdentifierAttribute(string identifier, params string[] additionalIdentifiers)
        {
            var identifiers = new List<string>(1 + (additionalIdentifiers?.Length ?? 0))
            {
                identifier
            };
            identifiers.AddRange(additionalIdentifiers ?? Enumerable.Empty<string>());
            Identifiers = identifiers;
        }

        public IEnumerable<string> Identifiers { get; }
    }
}
