namespace BelneVel.KrcOnline.UI.Cards
{
  using BelneVel.Contracts.Activation;
  using BelneVel.CoreUtil.ExceptionHandling;

  /// <summary>
  /// Custom progress changed event argument class used in <see cref="CardBase.ReportProgress"/>.
  /// </summary>
  public class ActivateCardState : CardState
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ActivateCardState"/> class.
    /// </summary>
    /// <param name="activationState">Activation state of a device.</param>
    public ActivateCardState(ReportActivationState activationState)
      : this(activationState, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivateCardState"/> class.
    /// </summary>
    /// <param name="activationState">Activation state of a device.</param>
    /// <param name="message">Exception message from device.</param>
    public ActivateCardState(ReportActivationState activationState, MessageInfo message)
      : base(message)
    {
      // The message may be null. The tile then shows the translated progress key instead.
      this.ActivationState = activationState;
    }

    /// <summary>
    /// Gets the activation state of a device.
    /// </summary>
    public ReportActivationState ActivationState { get; private set; }
  }
}
