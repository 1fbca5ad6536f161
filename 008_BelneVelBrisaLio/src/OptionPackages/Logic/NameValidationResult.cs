/*
 * Outcome of a name check: a validity flag and an error message, both set only by the constructor.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public class NameValidationResult
    {
        public NameValidationResult(bool isValid, string errorMessage)
        {
            this.IsValid = isValid;
            this.ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }

        public bool IsValid { get; private set; }
    }
}
