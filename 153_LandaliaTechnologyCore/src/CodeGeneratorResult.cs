namespace Landalia.TechnologyCore
{
    using BelneVel.Krl2.Annotations;

    /// <summary>
    /// The default <see cref="ICodeGeneratorResult"/> implementation.
    /// </summary>
    /// <seealso cref="ICodeGeneratorResult"/>
    public class CodeGeneratorResult : ICodeGeneratorResult
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="CodeGeneratorResult"/> class. 
        /// </summary>
        /// <param name="code">The generated code</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="code"/> is <see langword="null"/>.</exception>
        public CodeGeneratorResult([NotNull] string code) { Code = code ?? throw new System.ArgumentNullException(nameof(code)); }

        /// <inheritdoc />
        public string Code { get; }
    }
}
