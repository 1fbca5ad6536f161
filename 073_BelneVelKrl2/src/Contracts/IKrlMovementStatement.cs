using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Common contract of motion commands, which can resolve the points they use.
    /// </summary>
    public interface IKrlMovementStatement : IKrlStatement, ICommentedItem, IKrlPointResolver
    {
        bool IsRelative { get; }

        /// <summary>
        ///     The direction of the performed relative movement.
        /// </summary>
        RelativeType RelativeDirection { get; }

        /// <summary>
        /// Operator used when a motion is written without a point.
        /// </summary>
        IKrlNoPointOperator NoPointOperator { get; }

        /// <summary>
        /// True when the motion gives no target point.
        /// </summary>
        bool NoPointSpecified { get; }

        /// <summary>
        ///     The target movement point.
        /// </summary>
        IKrlGeometricExpression Point { get; }
    }
}
