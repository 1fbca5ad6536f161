/*
 * Item for a motion whose position cannot be changed: its reason is its only error, and it is
 * created inactive and disabled.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs
{
    using System.Collections.Generic;

    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// A motion whose position cannot be changed: shown with the reason, never applied.
    /// </summary>
    internal class UnhandledTransformationItem : ModificationItem
    {
        public UnhandledTransformationItem(IKrlMovementStatement movementStatement, string reason)
        {
            this.MovementStatement = movementStatement;
            this.OriginalKrl = movementStatement.ToKrl();
            // The modified text equals the original, so the preview shows the motion unchanged.
            this.ModifiedKrl = this.OriginalKrl;
            this.OriginalStartLine = movementStatement.Line;
            this.Warnings = new List<string>();
            this.Errors = new List<string> { reason };
            this.IsEnabled = false;
            this.IsActive = false;
        }

        public IKrlMovementStatement MovementStatement { get; private set; }
    }
}
