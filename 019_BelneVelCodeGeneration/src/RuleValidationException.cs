/*
 * Signals a failed rule check; as a CancelException it escapes plug-in wrapping.
 */
namespace BelneVel.CodeGeneration
{
 public class RuleValidationException : CancelException
 {
  public RuleValidationException(string message) : base(message)
  {
  }
 }
}
