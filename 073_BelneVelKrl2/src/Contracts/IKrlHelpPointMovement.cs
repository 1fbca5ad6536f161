using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Movement that needs an extra point besides the target.
    /// </summary>
    public interface IKrlHelpPointMovement : IKrlMovementStatement
    {
        /// <summary>
        ///     Auxiliary point required to calculate the interpolating robot movement.
        /// </summary>
        IKrlGeometricExpression HelpPoint { get; }
    }
}
