namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs
{
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Krl2.Contracts;

    using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

    /// <summary>
    /// Finds the positions a motion statement uses and the aggregate that holds each of them, the one a
    /// modification job rewrites.
    /// </summary>
    internal static class MovementLogic
    {
        /// <summary>
        /// The points of the motion: its target and, for circular motions, the auxiliary point. A motion
        /// without a point has none.
        /// </summary>
        public static IEnumerable<IKrlGeometricExpression> GetInvolvedExpressions(IKrlMovementStatement movementStatement)
        {
            if (movementStatement.NoPointSpecified)
            {
                return Enumerable.Empty<IKrlGeometricExpression>();
            }

            return movementStatement.GetPoints().Where(point => point != null).ToList();
        }

        /// <summary>
        /// The aggregate written in the motion itself, or the initial value of the point variable the
        /// motion names (its declaration in the data list); null with the reason when there is none.
        /// </summary>
        public static IKrlAggregate TryGetAggregate(IKrlGeometricExpression expression, out string unsupportedReason)
        {
            unsupportedReason = null;

            // A geometric operation (e.g. P1 : P2) has no single position to rewrite.
            if (expression.RightOperand != null)
            {
                unsupportedReason = Resources.InvalidExpression;
                return null;
            }

            if (expression.IsAggregate())
            {
                return expression.GetAggregate();
            }

            IKrlIdentifierReference reference;
            if (!expression.TryGetIdentifierReference(out reference))
            {
                unsupportedReason = Resources.InvalidExpression;
                return null;
            }

            var declaration = reference.GetDeclaration() as IVariableDeclaration;
            if (declaration == null)
            {
                unsupportedReason = Resources.VariableDeclarationNotFound;
                return null;
            }

            if (declaration.IsLocal)
            {
                unsupportedReason = Resources.LocalVariableNotValid;
                return null;
            }

            var initialValue = declaration.Constant as IKrlConstantAggregate;
            if (initialValue == null || initialValue.Value == null)
            {
                unsupportedReason = Resources.DataNotInitialized;
                return null;
            }

            return initialValue.Value;
        }
    }
}
