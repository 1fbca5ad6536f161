using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Transformation;

namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl;

/// <summary>
/// Interface that describes the behavior of a LanviTix to KRL statement transformation.
/// </summary>
public interface ILanviTixStatementToKrlTransformer
{
    /// <summary>
    /// Gets the priority of this transformer.
    /// </summary>
    int Priority { get; }
    /// <summary>
    /// Checks whether the given <paramref name="statement"/> can be handled by this transformer.
    /// </summary>
    bool CanHandle(IStatement statement);
    /// <summary>
    /// Transforms the given <paramref name="context"/>.
    /// </summary>
    void Transform(ILanviTixStatementTransformationContext context);
}
