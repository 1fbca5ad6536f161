namespace BelneVel.Krl.CodeGeneration
{
    using System;
    using BelneVel.Krl.Interfaces;

    /// <summary>
    /// Provides values for variables in KRL notation
    /// </summary>
    public static class VariableValueProvider
    {
        /// <summary>
        /// Gets the constant real value.
        /// </summary>
        /// <param name="constant">The constant.</param>
        /// <returns>the value.</returns>
        /// <exception cref="System.ArgumentException">Thrown when the constant is neither a ConstantReal or a ConstantInteger.</exception>
        internal static double GetConstantRealValue(IConstant constant)
        {
            var constReal = constant as ConstantReal;
            if (constReal != null)
            {
                // The mantissa is scaled by ten to the exponent; for example 1.5 with exponent 3
                // gives 1.5 * 10^3 = 1500.
                double value = constReal.Value;
                if (constReal.Exponent != null)
                {
                    value *= Math.Pow(10, Convert.ToDouble(constReal.Exponent.Value));
                }

                return value;
            }

            var constInteger = constant as ConstantInteger;
            if (constInteger != null)
            {
                // Integers are accepted too, so a whole-number literal can fill a real field.
                return Convert.ToDouble(constInteger.Value);
            }

            throw new ArgumentException(string.Format("Constant must be either ConstantReal or ConstantInteger but found {0}", constant.GetType()));
        }
    }
}
