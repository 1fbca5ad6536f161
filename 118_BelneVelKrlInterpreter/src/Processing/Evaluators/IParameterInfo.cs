/*
 * Describes one parameter of a callable: its name, its KRL and .NET types, and whether it is
 * passed by value.
 */
namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    using BelneVel.Krl2.Contracts;

    public interface IParameterInfo
    {
        bool CallByValue { get; }
        System.Type DotNetType { get; }
        IKrlDataType KrlType { get; }
        string Name { get; }
    }
}
