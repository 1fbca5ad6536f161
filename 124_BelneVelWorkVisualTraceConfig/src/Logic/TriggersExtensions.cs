namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    using System.Linq;
    using JetBrains.Annotations;
    using BelneVel.Contracts.Trace.Model.Features;

    /// <summary>
    /// Extension methods for the <see cref="Triggers"/> data type.
    /// </summary>
    public static class TriggersExtensions
    {
        /// <summary>
        /// Gets the <see cref="FeatureTrigger"/> with the specified <paramref name="id"/>.
        /// If no <see cref="FeatureTrigger"/> with the specified <paramref name="id"/> is found, <c>null</c> is returned.
        /// </summary>
        /// <param name="triggers">The <see cref="Triggers"/>.</param>
        /// <param name="id">The id of the <see cref="FeatureTrigger"/>.</param>
        /// <returns>The <see cref="FeatureTrigger"/> or <c>null</c> if no <see cref="FeatureTrigger"/> with the specified <paramref name="id"/> is found.</returns>
        [CanBeNull]
        public static FeatureTrigger GetTriggerById([NotNull] this Triggers triggers, int id)
        {
            if (triggers.Trigger0 != null && triggers.Trigger0.ID == id)
            {
                // Return a copy of the first trigger.
                return new FeatureTrigger { ID = triggers.Trigger0.ID, Name = triggers.Trigger0.Name };
            }

            // Trigger0 is checked first, so if an id appears in both, Trigger0 wins; a null
            // Trigger collection gives null.
            return triggers.Trigger == null ? null : triggers.Trigger.FirstOrDefault(t => t.ID == id);
        }
    }
}
