using System;
using LanviTix.Programming.Ui;

namespace LanviTix.Programming.Editor.Ui.Nodes.Explorer
{
    /// <summary>
    /// Calls a callback method to validate.
    /// </summary>
    public class CallbackValidator : IValidator
    {
        private readonly Func<object, string> getErrorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="CallbackValidator"/> class.
        /// </summary>
        /// <param name="getErrorMessage">Gets the error message.</param>
        /// <exception cref="ArgumentNullException"><paramref name="getErrorMessage"/> is <c>null</c>.</exception>
        public CallbackValidator(Func<object, string> getErrorMessage)
        {
            // The callback is required because IsValid calls it unconditionally.
            this.getErrorMessage = getErrorMessage ?? throw new ArgumentNullException(nameof(getErrorMessage));
        }

        /// <inheritdoc cref="IValidator.IsValid"/>
        public bool IsValid(object value, out string errorMessage)
        {
            // A null or empty message means valid; any other text is the error shown to the user.
            errorMessage = getErrorMessage(value);
            return string.IsNullOrEmpty(errorMessage);
        }
    }
}
