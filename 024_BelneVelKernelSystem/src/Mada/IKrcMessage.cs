/*
 * Robot message record; PositionTransformation turns KrcMsgNo and KrcMsgShortTxt into an
 * exception.
 */
namespace BelneVel.KernelSystem.Mada
{
  public interface IKrcMessage
  {
    int KrcMsgNo { get; }
    ushort InternalStateMsgNo { get; }
    string KrcMsgShortTxt { get; }
    string Parameter1 { get; }
    string Parameter2 { get; }
    string Parameter3 { get; }
  }
}
