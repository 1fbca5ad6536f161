namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// The code generator of a motion command.
    /// </summary>
    public interface IMotionCodeGenerator : IInlineFormCodeGenerator
    {
        /// <summary>Gets the KRL motion keyword (PTP, LIN, CIRC ...).</summary>
        string Movement { get; }
    }
}
