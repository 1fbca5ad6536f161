/*
 * Common shape of diagnostic messages: two severity levels and a text.
 */
namespace BelneVel.DiagnosisData.Interfaces {
   public interface IMessage {
      ErrorLevel ErrorLevel { get; }
      ErrorLevel ResultLevel { get; }
      string Text { get; }
   }
}
