using System.Collections.Generic;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Name checks for profiles. The result explains why a name is rejected, so the editor can show
    /// the reason rather than only a pass or fail.
    /// </summary>
    public interface IOptionProfileNameValidator
    {
        /// <summary>
        /// Validates the name of a profile object and returns the reason why the name is not valid.
        /// </summary>
        /// <param name="name">The new name for the profile.</param>
        /// <param name="profiles">The collection of all profiles used to check for conflicts.</param>
        /// <param name="initialValue">The original value before editing. May be null.</param>
        /// <returns>A <see cref="NameValidationResult"/> object which indicates the reason why the name is valid or not.</returns>
        /// <remarks>This method is usually used in combination with an <see cref="BelneVel.Controls.EditTextBox2"/>. The return value of this method can
        /// be passed to GetCustomValidationError method of the EditTextBox.</remarks>
        NameValidationResult Validate(string name, IList<ProfileData> profiles, string initialValue);
    }
}
