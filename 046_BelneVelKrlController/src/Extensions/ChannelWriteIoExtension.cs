/*
 * For each interpreter the controller creates, registers a channel-write resolver on that
 * interpreter's system-call manager; nothing is undone when the interpreter is disposed.
 */
namespace BelneVel.KrlController.Extensions
{
  using BelneVel.KrlController.Core;
  using BelneVel.KrlInterpreter;
  using BelneVel.KrlInterpreter.Processing.SystemCalls;

  internal class ChannelWriteIoExtension : KrlControllerExtension
  {
    /// <inheritdoc/>
    public override void OnInterpreterCreated(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
    {
      // The predicate selects IO-channel writes whose value is krl_fclose_all in any letter case,
      // and the action run for them is empty.
      var resolver = new RelayedChannelWriteResolver(c =>
        {
        },
        c => c.ChannelType == CommandChannelType.Io && "krl_fclose_all".Equals(c.Value, System.StringComparison.InvariantCultureIgnoreCase));

      krlInterpreter.SystemCallManager.RegisterChannelWriteResolver(resolver);
    }

    /// <inheritdoc/>
    public override void OnInterpreterDisposing(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
    {
    }
  }
}
