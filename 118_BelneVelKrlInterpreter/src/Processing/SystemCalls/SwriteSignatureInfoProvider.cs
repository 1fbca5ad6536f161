/*
 * Describes SWRITE parameters by position for the SWRITE call that StringWrite implements: a char
 * array, a structure, an int offset and an optional char format array, followed by trailing
 * optional values.
 */
namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    using System;
    using Krl2.ObjectModel;
    using Memory;
    using Evaluators;

    /// <summary>
    /// Provides information about the signature if SWRITE calls.
    /// </summary>
    internal class SwriteSignatureInfoProvider : ISignatureInfoProvider
    {
        public IParameterInfo GetParameterAt(int parameterIndex)
        {
            if (parameterIndex == 0)
            {
                return new ParameterInfo(ArrayOf.Char, "STRG");
            }

            if (parameterIndex == 1)
            {
                return new ParameterInfo(typeof(IStructure), "STATE");
            }

            if (parameterIndex == 2)
            {
                return new ParameterInfo(BaseDataType.Int, "OFFSET");
            }

            if (parameterIndex == 3)
            {
                return new ParameterInfo(ArrayOf.Char, "FORMAT", true);
            }
            
            // Every index above 3 yields an optional object parameter, so any number of format
            // values is accepted; for example, index 4 becomes VAR1.
            return new ParameterInfo(typeof(object), $"VAR{parameterIndex - 3}", true);
        }
    }
}
