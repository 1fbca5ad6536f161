using System;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.CoreUtil.DependencyInjection;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Has no original object of its own; it only exposes the option packages to scripts.
    /// </summary>
    public class ScriptRunner : ScriptingObject, IScriptRunner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptRunner" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="optionPackageScripting">The option package scripting.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="container"/> or <paramref name="optionPackageScripting"/>
        /// </exception>
        public ScriptRunner([NotNull] IContainer container, [NotNull] IOptionPackageScripting optionPackageScripting)
            : base(container, null)
        {
            // The base constructor already rejects a null container, so this check is never
            // reached with null.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (optionPackageScripting == null)
            {
                throw new ArgumentNullException(nameof(optionPackageScripting));
            }

            this.OptionPackages = optionPackageScripting;
        }
        
        public IOptionPackageScripting OptionPackages { get; }
    }
}
