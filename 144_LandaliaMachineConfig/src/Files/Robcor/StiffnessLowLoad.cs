/*
 * Range bounds and polynomial coefficients of the spring adaption. PolynomialCoefficients is null
 * when none of its sixteen elements had a value.
 */
using Landalia.MachineConfig.Files.EkoData;

namespace Landalia.MachineConfig.Files.Robcor
{
    public class StiffnessLowLoad
    {
        public double? Max
        {
            get;
            set;
        }

        public double? Min
        {
            get;
            set;
        }

        public PolynomialCoefficients PolynomialCoefficients
        {
            get;
            set;
        }
    }
}
