using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Common.Technology.Commands.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// Default implementation of <see cref="ICodeGeneratorResult"/>.
    /// </summary>
    internal class CodeGeneratorResult : ICodeGeneratorResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CodeGeneratorResult"/> class.
        /// </summary>
        /// <param name="code">
        /// The generated KRL code.
        /// </param>
        internal CodeGeneratorResult([NotNull] string code)
            : this(code, Enumerable.Empty<IVariable>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeGeneratorResult"/> class.
        /// </summary>
        /// <param name="code">
        /// The generated KRL code.
        /// </param>
        /// <param name="variables">
        /// The variables to add to the result.
        /// </param>
        internal CodeGeneratorResult([NotNull] string code, IEnumerable<IVariable> variables)
        {
            // Code is required, whereas a null variables sequence is accepted and treated as
            // empty.
            Code = code ?? throw new ArgumentNullException(nameof(code));

            // ToArray takes a snapshot, so a lazy sequence is enumerated once here and later
            // changes to the source do not affect the result.
            Variables = (variables ?? Enumerable.Empty<IVariable>()).ToArray();
        }

        /// <summary>
        /// Gets the generated KRL code.
        /// </summary>
        public string Code { get; }

        /// <summary>
        /// Gets any KRL variables (may be empty).
        /// </summary>
        public IReadOnlyCollection<IVariable> Variables { get; }
    }
}
