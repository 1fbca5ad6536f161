namespace Landalia.TechnologyCore
{
    /// <summary>
    /// The code a code generator produced.
    /// </summary>
    public interface ICodeGeneratorResult
    {
        /// <summary>Gets the generated code.</summary>
        string Code { get; }
    }
}
