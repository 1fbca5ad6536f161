using Syritia.SignalConnection;

using JetBrains.Annotations;

using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Implementation with access to a fieldbus signal provider.
    /// </summary>
    /// <seealso cref="ScriptingSignalProvider" />
    /// <seealso cref="IScriptingFieldbusProvider" />
    /// <seealso cref="ScriptingSignalProvider" />
    /// <seealso cref="IScriptingFieldbusProvider" />
    internal class ScriptingFieldbusProvider : ScriptingSignalProvider, IScriptingFieldbusProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingFieldbusProvider" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="originalObject">The original object.</param>
        /// <exception cref="System.ArgumentNullException">originalObject</exception>
        public ScriptingFieldbusProvider([NotNull] IContainer container, [NotNull] ISignalProvider originalObject)
            : base(container, originalObject)
        {
            // The base constructor runs before this check, so the base gets the null first.
            if (originalObject == null)
            {
                throw new System.ArgumentNullException(nameof(originalObject));
            }
        }
    }
}
