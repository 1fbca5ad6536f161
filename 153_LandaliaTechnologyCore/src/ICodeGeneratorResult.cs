namespace Landalia.TechnologyCore
{
    /// <summary>
    /// ICodeGeneratorResult contract of the inline-form core.
    /// </summary>
    public interface ICodeGeneratorResult
    {
        /// <summary>Gets the generated code.</summary>
        string Code { get; }
    }
}
