using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

namespace LanviTix.ProgrammingCore.Transformation.KrlToModel;

/// <summary>
/// Interface that describes the behavior of a routine transformation context.
/// </summary>
public interface IRoutineTransformationContext
{
    /// <summary>
    /// Gets the <see cref="IRoutine"/> of the transformation.
    /// </summary>
    IRoutine Routine { get; }

    /// <summary>
    /// Gets a value indicating whether the transformation belongs to the main <see cref="IRoutine"/> of a <see cref="IProgram"/>.
    /// </summary>
    bool IsMainRoutine { get; }

    /// <summary>
    /// Gets the associated <see cref="ICodeBuilder"/>.
    /// </summary>
    ICodeBuilder CodeBuilder { get; }
}
