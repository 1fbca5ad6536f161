using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>Resolves any KRL type name to one fixed <code>IKrlType</code>.</summary>
    public class ResolveByName : IResolvingRule
    {
        private readonly IKrlType type;

        /// <summary>Initializes a new instance of the <see cref="ResolveByName"/> class.</summary>
        /// <param name="type">Type for which the rule should be created.</param>
        public ResolveByName(IKrlType type)
        {
            // A null type is rejected here, so Resolve never returns null.
            this.type = type ?? throw new ArgumentNullException(nameof(type));
        }

        /// <summary>Resolves the given <code>IKrlType</code>.</summary>
        /// <param name="krlName">The exact KRL type name (e.g. INT).</param>
        /// <param name="dataType">The <code>IKrlType</code> that should be resolved.</param>
        /// <returns>An <code>IKrlType</code>, which has the given KRL type name or <code>null</code>.</returns>
        public IKrlType Resolve(string krlName, IKrlDataType dataType)
        {
            // Both arguments are ignored; every name registered with this rule maps to the same
            // type.
            return type;
        }
    }
}
