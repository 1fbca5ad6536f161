/*
 * Cancellation flag passed to diagnosis clients to signal that work should stop.
 */
namespace BelneVel.DiagnosisData.Interfaces {
   public interface IProcessData {
      void Cancel();
      bool IsCancellationRequested { get; }
   }
}
