/*
 * Motor parameters: the motor-to-encoder ratio as separate int numerator and denominator, and a
 * list of IMotorExpression variants.
 */
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IMotorParameters : IParameters
    {
        IProperty<int> RatioMotorEncoderNumerator { get; }
        IProperty<int> RatioMotorEncoderDenominator { get; }
        IPropertiesNodeList<IMotorExpression> Expressions { get; }
    }
}
