using System;
using System.Collections.Generic;

using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Maps <see cref="IKrlType"/> names to known <see cref="IKrlType"/> implementations.
    /// </summary>
    public class KrlTypeResolver : IDisposable
    {
        private bool disposed;
        /// <summary>
        /// Lookups ignore case, so INT and int refer to the same rule.
        /// </summary>
        private readonly Dictionary<string, IResolvingRule> typeRules = new Dictionary<string, IResolvingRule>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Occurs when a KRL type was successfully resolved.</summary>
        public event EventHandler<KrlTypeResolverEventArgs> TypeResolved;

        /// <summary>Initializes a new instance of the <see cref="KrlTypeResolver"/> class.</summary>
        public KrlTypeResolver()
        {
            // Subscribes to a static event, so the resolver stays reachable until it is disposed.
            KrlType.KrlTypeResolve += OnKrlTypeResolve;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Registers an <code>IKrlType</code> whose KRL name mapps to one fixed type.</summary>
        /// <typeparam name="T">.NET Type that implements <code>IKrlType</code> for the registered KRL type.</typeparam>
        public void RegisterType<T>() where T : KrlTypedStruct
        {
            IKrlType type = KrlType.FromType(typeof(T));

            RegisterType(type);
        }

        /// <summary>Registers the given <code>IKrlType</code>, which KRL name will be mapped to the given type.</summary>
        /// <param name="type">The <code>IKrlType</code>.</param>
        public void RegisterType(IKrlType type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            // Add throws when the name is already registered, including names that differ only in
            // case.
            typeRules.Add(type.KrlName, new ResolveByName(type));
        }

        /// <summary>Registers a <code>IResolvingRule</code> to resolve type names to <code>IKrlType</code>s.</summary>
        /// <param name="krlTypeName">KRL type name.</param>
        /// <param name="rule">Rule that will be used to resolve types.</param>
        public void RegisterType(string krlTypeName, IResolvingRule rule)
        {
            if (krlTypeName == null)
                throw new ArgumentNullException(nameof(krlTypeName));

            if (rule == null)
                throw new ArgumentNullException(nameof(rule));

            // Duplicate names throw here as well, so each name has exactly one rule.
            typeRules.Add(krlTypeName, rule);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // remove this resolver
                    KrlType.KrlTypeResolve -= OnKrlTypeResolve;
                }
            }

            // Setting this unconditionally makes repeated Dispose calls do nothing.
            disposed = true;
        }

        /// <summary>
        /// Handler for the event that is raised by the <code>KrlType</code> when a type should be resolved.
        /// </summary>
        /// <param name="sender">The object that triggered this event.</param>
        /// <param name="args">The <code>KrlTypeResolutionEventArgs</code>.</param>
        /// <returns>
        /// The resolved <code>IKrlType</code>, if known for the passed <svar>args.DataType</svar> otherwise <code>null</code>.
        /// </returns>
        private IKrlType OnKrlTypeResolve(object sender, KrlTypeResolutionEventArgs args)
        {
            string krlTypeName = args.DataType.GetName();
            if (!typeRules.TryGetValue(krlTypeName, out var rule))
                return null;

            IKrlType resolvedType = rule.Resolve(krlTypeName, args.DataType);

            // TypeResolved is raised only on success, so its arguments never carry a null type.
            if (resolvedType != null)
                TypeResolved?.Invoke(this, new KrlTypeResolverEventArgs(args.DataType, resolvedType));

            return resolvedType;
        }
    }
}
