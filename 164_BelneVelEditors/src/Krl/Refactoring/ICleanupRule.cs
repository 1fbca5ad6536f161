using System.Collections.Generic;
using BelneVel.Editors.Common.Refactoring;

namespace BelneVel.Editors.Krl.Refactoring
{
    /// <summary>
    /// Represents a single cleanup rule.
    /// </summary>
    public interface ICleanupRule
    {
        /// <summary>
        /// Gets the display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets a value indicating whether this rule is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the changes.
        /// </summary>
        IList<ChangeBase> GetChanges(KrlEditor editor);
    }
}
