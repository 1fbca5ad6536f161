using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     A specialized <see cref="CodeGenerator" /> that delegates code generation to another <see cref="IExtendableCodeGenerator" />.
    /// </summary>
    /// <typeparam name="T">The code generator type to delegate code generation to.</typeparam>
    public class CodeGeneratorBasedOn<T> : CodeGeneratorWithCallBackRegistry, IExtendableCodeGenerator
        where T : IExtendableCodeGenerator
    {
        /// <summary>
        ///     Stores a reference to the currently executing code generator.
        /// </summary>
        private T currentCodeGenerator;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGeneratorBasedOn{T}" /> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public CodeGeneratorBasedOn([NotNull] IEnumerable<ICommandParameter> parameters) : base(parameters)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGeneratorBasedOn{T}" /> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public CodeGeneratorBasedOn([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
        }

        /// <summary>
        ///     Generates the code for the current <see cref="CodeGenerator" />.
        /// </summary>
        /// <param name="environment">The code generation environment.</param>
        /// <returns>An instance of <see cref="ICodeGeneratorResult" />.</returns>
        /// <exception cref="CodeGeneratorBuildingException">
        ///     There has been an exception while building the code. Further details are in the <see cref="Exception.InnerException" /> property.
        /// </exception>
        public override ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment)
        {
            // Each call builds a fresh inner generator, so callbacks registered on an earlier run
            // do not pile up on it.
            this.currentCodeGenerator = this.CreateBaseCodeGenerator();
            // Hooks must be copied into the inner generator before it generates code, otherwise it
            // never sees them.
            this.Register(this.currentCodeGenerator);

            ICodeGeneratorResult result = this.currentCodeGenerator.GenerateCode(environment);

            // at this point the code generator is no longer needed and set to null to save memory.
            // Especially in IL this i very useful since a new generator is created for each step
            this.currentCodeGenerator = default(T);

            return result;
        }

        public string TraceScopes()
        {
            // This follows the same pattern as GenerateCode but creates a separate inner
            // generator. The scope trace therefore comes from a different instance than any
            // generated code.
            this.currentCodeGenerator = this.CreateBaseCodeGenerator();
            this.Register(this.currentCodeGenerator);

            string scopeTrace = this.currentCodeGenerator.TraceScopes();

            // at this point the code generator is no longer needed and set to null to save memory.
            // Especially in IL this i very useful since a new generator is created for each step
            this.currentCodeGenerator = default(T);

            return scopeTrace;
        }

        /// <summary>
        ///     Creates the code generator.
        /// </summary>
        /// <returns>An instance of <typeparamref name="T" /> that generates the code.</returns>
        protected virtual T CreateBaseCodeGenerator()
        {
            // T needs a public constructor that accepts this parameter dictionary, otherwise
            // Activator throws. The inner generator receives the same dictionary instance, not a
            // copy.
            return (T)Activator.CreateInstance(typeof(T), this.ParameterDictionary);
        }

        /// <summary>
        ///     Gets the current code generator.
        /// </summary>
        protected T CurrentCodeGenerator
        {
            // This holds a generator only while GenerateCode or TraceScopes runs; afterwards it is
            // default(T).
            get { return this.currentCodeGenerator; }
        }
    }
}
