/*
 * Exception that carries a numeric message id next to the short text passed to the base Exception.
 */
namespace BelneVel.KernelSystem.Contracts
{
  using System;

  public class PositionTransformationException : Exception
  {
    public int MessageId { get; private set; }

    public PositionTransformationException(int messageID, string krcMsgShortTxt) : base(krcMsgShortTxt)
    {
      this.MessageId = messageID;
    }

  }
}
