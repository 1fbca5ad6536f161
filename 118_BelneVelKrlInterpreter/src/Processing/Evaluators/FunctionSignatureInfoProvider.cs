/*
 * Exposes a KRL function's declared parameters by position, building one ParameterInfo per
 * request. The input flag is true only when the declaration's In value is present and true; a
 * missing value counts as false.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class FunctionSignatureInfoProvider : ISignatureInfoProvider
    {
        private readonly IKrlFunction function;

        public FunctionSignatureInfoProvider(IKrlFunction function)
        {
            this.function = function ?? throw new ArgumentNullException(nameof(function));
        }

        public IParameterInfo GetParameterAt(int parameterIndex)
        {
            var parameter = function.ParameterDefinitions[parameterIndex];
            return new ParameterInfo(parameter.Type, parameter.Id.Name, parameter.In.HasValue && parameter.In.Value);
        }
    }
}
