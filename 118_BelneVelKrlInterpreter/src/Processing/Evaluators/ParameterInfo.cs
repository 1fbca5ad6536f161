/*
 * Describes one call parameter by either a KRL data type or a .NET type. Each constructor sets
 * only one of KrlType and DotNetType and rejects null for it, leaving the other null. Name is
 * stored without checks.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    public class ParameterInfo : IParameterInfo
    {
        public ParameterInfo(IKrlDataType type, string name, bool callByValue = false)
        {
            KrlType = type ?? throw new ArgumentNullException(nameof(type));
            Name = name;
            CallByValue = callByValue;
        }

        public ParameterInfo(Type type, string name, bool callByValue = false)
        {
            DotNetType = type ?? throw new ArgumentNullException(nameof(type));
            Name = name;
            CallByValue = callByValue;
        }

        public string Name { get; }

        public IKrlDataType KrlType { get; }

        public bool CallByValue { get; }

        public Type DotNetType { get; }
    }
}
