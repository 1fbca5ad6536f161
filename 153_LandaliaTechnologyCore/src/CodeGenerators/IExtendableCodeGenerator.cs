namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// A code generator whose scopes other generators extend through callbacks.
    /// </summary>
    public interface IExtendableCodeGenerator : IInlineFormCodeGenerator, ICallbackRegistry
    {
        /// <summary>Gets the scope tree of the generated code as text.</summary>
        string TraceScopes();
    }
}
