namespace BelneVel.KrcOnline.UI.Cards
{
  using BelneVel.CoreUtil.ExceptionHandling;

  /// <summary>
  /// Custom progress changed event argument class used in <see cref="CardBase.ReportProgress"/>.
  /// </summary>
  public class CardState
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CardState"/> class.
    /// </summary>
    public CardState()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CardState"/> class.
    /// </summary>
    /// <param name="message"> Exception message from device. </param>
    public CardState(MessageInfo message)
    {
      // A null message means the state carries no device error.
      this.Message = message;
    }

    /// <summary>
    /// Gets Message - the device exception message.
    /// </summary>
    public MessageInfo Message { get; private set; }
  }
}
