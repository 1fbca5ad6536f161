using System;

namespace LanviTix.Properties
{
    /// <summary>
    ///     Allows an <see cref="IPropertyItemEditor" /> to notify its property item
    ///     that the current validation state changed.
    /// </summary>
    public interface IPropertyItemEditorValidation
    {
        /// <summary>
        /// Raise after CurrentValidation changes so the item rereads the new response.
        /// </summary>
        event EventHandler CurrentValidationChanged;
        ValidationResponse CurrentValidation { get; }
    }
}
