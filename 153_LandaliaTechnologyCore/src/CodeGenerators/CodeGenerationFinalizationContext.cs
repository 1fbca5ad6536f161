using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     Context with information about the finalization of the compile process.
    /// </summary>
    internal class CodeGenerationFinalizationContext : CodeGenerationContextBase, ICodeGenerationFinalizationContext
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGenerationFinalizationContext" /> class.
        /// </summary>
        /// <param name="userData">The user data.</param>
        /// <param name="parameters">The parameters.</param>
        /// <exception cref="ArgumentNullException">
        ///     parameters is <see langword="null" />
        ///     -or-
        ///     userData is <see langword="null" />
        /// </exception>
        public CodeGenerationFinalizationContext(
            [NotNull] IDictionary<string, object> userData,
            [NotNull] IDictionary<string, ICommandParameter> parameters)
            : base(userData)
        {
            // Unlike CodeGenerationContext, which substitutes an empty dictionary, this context
            // requires parameters.
            this.Parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
        }

        /// <summary>
        ///     Gets the parameters.
        /// </summary>
        public IDictionary<string, ICommandParameter> Parameters { get; }
    }
}
