/*
 * Kinds of message, as returned by IMessage.Type.
 */
namespace BelneVel.Common.ApplicationServices.Messaging {
  public enum MessageTypes {
    Info = 0,
    State = 1,
    Quitt = 2
  }
}
