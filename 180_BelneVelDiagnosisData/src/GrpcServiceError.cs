/*
 * Message for a failure of the gRPC diagnosis service; both its levels are fixed at Error and only
 * the text varies.
 */
using BelneVel.DiagnosisData.Interfaces;

namespace BelneVel.DiagnosisData {
   public class GrpcServiceError : IMessage{
      public GrpcServiceError( string errorText) {
         ErrorLevel = ErrorLevel.Error;
         ResultLevel = ErrorLevel.Error;
         Text = errorText;
      }

      public ErrorLevel ErrorLevel { get; }
      public ErrorLevel ResultLevel { get; }
      public string Text { get; }
   }
}
