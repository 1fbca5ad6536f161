using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// The arguments that will be passed with the information that a KRL type was successfully resolved.
    /// </summary>
    public class KrlTypeResolverEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="KrlTypeResolverEventArgs"/> class.</summary>
        /// <param name="requestedType">Type of the requested KRL type.</param>
        /// <param name="resolvedType">Type of the resolved KRL type.</param>
        public KrlTypeResolverEventArgs(IKrlDataType requestedType, IKrlType resolvedType)
        {
            // Both types are required; this event only reports successful resolutions.
            RequestedType = requestedType ?? throw new ArgumentNullException(nameof(requestedType));
            ResolvedType = resolvedType ?? throw new ArgumentNullException(nameof(resolvedType));
        }

        /// <summary>Gets the type that was requested to be resolved.</summary>
        /// <value>The type.</value>
        public IKrlDataType RequestedType { get; }

        /// <summary>Gets the resolved KRL type.</summary>
        /// <value>The type.</value>
        public IKrlType ResolvedType { get; }
    }
}
