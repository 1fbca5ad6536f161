namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Builder of the parameter sets of spline commands; the spline-specific extensions take it.
    /// </summary>
    public interface ISplineParameterBuilder : IParameterBuilder
    {
    }
}
