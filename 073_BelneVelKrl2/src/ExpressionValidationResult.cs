/*
 * Reports the outcome of an expression check: a validity flag, a lookup key and a display message.
 */
namespace BelneVel.Krl2
{
    public struct ExpressionValidationResult
    {
        public bool IsValid { get; set; }

        public string ValidationKey { get; set; }

        public string ValidationMessage { get; set; }
    }
}
