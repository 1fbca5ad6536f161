/*
 * Immutable diagnostic message for one EtherCAT device, holding a device error level, a result
 * level and a text, exposed through IMessage.
 */
using BelneVel.DiagnosisData.Interfaces;

namespace BelneVel.DiagnosisData {
   public class EcDeviceError : IMessage{
      public EcDeviceError( ErrorLevel errorLevel, ErrorLevel resultLevel, string errorText ) {
         ErrorLevel = errorLevel;
         ResultLevel = resultLevel;
         Text = errorText;
      }

      public ErrorLevel ErrorLevel { get; }
      public ErrorLevel ResultLevel { get; }
      public string Text { get; }
   }
}
