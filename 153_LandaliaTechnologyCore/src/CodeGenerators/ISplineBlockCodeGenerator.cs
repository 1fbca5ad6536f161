namespace Landalia.TechnologyCore.CodeGenerators
{
    using System.Collections.Generic;

    /// <summary>
    /// The code generator of a spline block, holding the generators of its elements.
    /// </summary>
    public interface ISplineBlockCodeGenerator : IInlineFormCodeGenerator, ICollection<ISplineElementCodeGenerator>
    {
    }
}
