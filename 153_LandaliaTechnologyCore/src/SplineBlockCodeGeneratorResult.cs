namespace Landalia.TechnologyCore
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents the result of a spline generation.
    /// </summary>
    /// <seealso cref="ICodeGeneratorResult"/>
    public class SplineBlockCodeGeneratorResult : ISplineBlockCodeGeneratorResult
    {
        /// <inheritdoc />
        public string Code { get; internal set; }

        /// <inheritdoc />
        public string BlockStart { get; internal set; }

        /// <inheritdoc />
        public string BlockEnd { get; internal set; }

        /// <inheritdoc />
        IReadOnlyCollection<string> ISplineBlockCodeGeneratorResult.Elements => Elements;

        /// <summary>
        /// Gets all supporting code elements known by this result.
        /// </summary>
        /// <value>
        /// Any KRL element as a string that is needed for the generated spline.
        /// </value>
        public List<string> Elements { get; } = new List<string>();
    }
}
