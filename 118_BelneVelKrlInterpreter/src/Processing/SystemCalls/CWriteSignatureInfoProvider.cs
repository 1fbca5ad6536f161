/*
 * Describes the CWRITE parameter list: four fixed parameters HANDLE, STATE, MODE and FORMAT,
 * followed by any number of VARn parameters.
 */
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.Krl2.ObjectModel;
using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>
    /// Defines no upper bound on parameterIndex, which lets CWRITE take a variable number of
    /// trailing arguments.
    /// </summary>
    internal class CWriteSignatureInfoProvider : ISignatureInfoProvider
    {
        /// <summary>Gets a ParameterInfo instance for the parameter at the specified index.</summary>
        public IParameterInfo GetParameterAt(int parameterIndex)
        {
            if (parameterIndex == 0) return new ParameterInfo(BaseDataType.Int, "HANDLE");
            if (parameterIndex == 1) return new ParameterInfo(typeof(IStructure), "STATE");
            if (parameterIndex == 2) return new ParameterInfo(typeof(object), "MODE");
            if (parameterIndex == 3) return new ParameterInfo(ArrayOf.Char, "FORMAT", true);
            // Trailing parameters are numbered from 1: index 4 yields "VAR1" and index 5 yields
            // "VAR2".
            return new ParameterInfo(typeof(object), string.Format("VAR{0}", parameterIndex-3), true);
        }
    }
}
