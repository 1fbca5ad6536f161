/*
 * Wraps a CancellationTokenSource: Cancel signals its token and IsCancellationRequested reports
 * it; once set, the flag stays set.
 */
using System.Threading;
using BelneVel.DiagnosisData.Interfaces;

namespace BelneVel.DiagnosisData {
   public class ProcessData : IProcessData {
      private readonly CancellationTokenSource cts;

      public ProcessData() {
         cts = new CancellationTokenSource();
      }

      public void Cancel() {
         cts.Cancel();
      }

      public bool IsCancellationRequested => cts.Token.IsCancellationRequested;
   }
}
