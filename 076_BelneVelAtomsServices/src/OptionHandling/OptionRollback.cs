using JetBrains.Annotations;
namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// The information about the rollback.
    /// </summary>
    public class OptionRollback
    {
        /// <summary>
        /// Gets a value indicating whether this option package operation is a rollback operation.
        /// </summary>
        public bool IsRollback { get; private set; }

        /// <summary>
        /// Gets the rollback actions.
        /// </summary>
        [CanBeNull]
        public OptionRollbackActions RollbackActions { get; private set; }

        /// <summary>
        /// Creates a new instance of <see cref="OptionRollback"/>.
        /// </summary>
        /// <param name="isRollback"><c>True</c> if this operation is a rollback; otherwise <c>False</c>.</param>
        public OptionRollback(bool isRollback)
        {
            // RollbackActions stays null on this path, so a rollback created this way carries no
            // actions to replay.
            IsRollback = isRollback;
        }


        /// <summary>
        /// Creates a new instance of <see cref="OptionRollback"/>.
        /// </summary>
        /// <param name="optionRollbackActions">The actions to roll back this operation.</param>
        public OptionRollback(OptionRollbackActions optionRollbackActions)
        {
            // Supplying actions always marks the operation as a rollback, even when the actions
            // object is null.
            IsRollback = true;
            RollbackActions = optionRollbackActions;
        }
    }
}
