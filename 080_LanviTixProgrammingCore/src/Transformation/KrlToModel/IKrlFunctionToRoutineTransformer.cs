using TelveVo.Create3D;
using BelneVel.Krl2.Contracts;

namespace LanviTix.ProgrammingCore.Transformation.KrlToModel;

/// <summary>
/// Interface that describes the behavior of a KrlFunction to <see cref="IRoutine"/> transformer.
/// </summary>
public interface IKrlFunctionToRoutineTransformer
{
    /// <summary>
    /// Transforms the given <paramref name="function"/> into the given <paramref name="routine"/>.
    /// </summary>
    void Transform(IKrlFunction function, IRoutine routine, IKrlDataAccess dataAccess);
}
