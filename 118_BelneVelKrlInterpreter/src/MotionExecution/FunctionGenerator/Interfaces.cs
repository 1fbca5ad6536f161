/*
 * Describes function-generator parameter sets and the reasons for updating them, as used by
 * IMotionFeatureFunctionGenerator for initialization and updates.
 */
namespace BelneVel.KrlInterpreter.MotionExecution.FunctionGenerator
{
    using System.Collections.Generic;

    public enum FunctionGeneratorParameterSetType
    {
        Classical,
        ClassicalTechSys,
        ClassicalTechAngle,
        Spline,
        ClassicSensor,
        ClassicTechPar,
        ClassicWeaving
    }

    public enum FunctionGeneratorUpdateReason
    {
        BlockChange,
        DirectChange,
        MotionAfterParameterSetChange
    }

    public interface IFunctionGeneratorParameterSet
    {
        FunctionGeneratorParameterSetType Type { get; }
        /// <summary>
        /// Together with Type, this identifies which generator group the set applies to.
        /// </summary>
        int GroupNumber { get; }
        /// <summary>
        /// Values are untyped, so consumers must know the expected key names and cast each value.
        /// </summary>
        IReadOnlyDictionary<string, object> Parameters { get; }
    }
}
