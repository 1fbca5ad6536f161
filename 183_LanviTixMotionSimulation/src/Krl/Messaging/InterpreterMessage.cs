using System;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlInterpreter;
using BelneVel.Krl2.Contracts;
using System.Threading;

namespace LanviTix.MotionSimulation.Krl.Messaging
{
  /// <summary>
  /// Holds the data of a message in the interpreter context.
  /// </summary>
  internal class InterpreterMessage:IMessage
  {
    #region private fields

    /// <summary>
    /// The counter is shared by every message in the application domain. Ids start at 1.
    /// </summary>
    private static int lastId;

    #endregion

    #region public constructors

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="severity"> Severity of the message </param>
    /// <param name="text"> Message text </param>
    public InterpreterMessage(MessageSeverity severity, string text)
    {
      Id = GetNextId();
      Severity = severity;
      Text = text;
      TimeStamp = DateTime.Now;
    }

    /// <summary>
    /// Initializes a new instance.
    /// Creates a message with an info message.  
    /// </summary>
    /// <param name="wait"> Wait object for an info message. </param>
    public InterpreterMessage(IWait wait)
    {
      this.Wait = wait;
      Id = GetNextId();
      Severity = MessageSeverity.Info;
      // Wait messages are always Info. Their text is rebuilt from the KRL statement, or taken from
      // the wait's own message for external and unnamed waits. Any other wait type throws before
      // the message gets an id.
      switch (wait.WaitType)
      {
        case WaitType.WaitSec:
          Text = $"WAIT SEC {((IKrlWaitSecStatement)wait.WaitStatement).Seconds.ToKrl( )}";
          break;
        case WaitType.WaitFor:
          Text = $"WAIT FOR {((IKrlWaitFor)wait.WaitStatement).Expression.ToKrl( )}";
          break;
        case WaitType.ExternalToolActor:
        case WaitType.ExtStart:
        case WaitType.Unnamed:
          Text = wait.WaitMessage;
          break;
        default:
          throw new NotSupportedException($"Unsupported wait type {wait.WaitType}.");
      }
      TimeStamp = DateTime.Now;
    }
    #endregion

    private static int GetNextId()
    {
      // So far we have unique number per application, not per program run, nor per context
      try
      {
        // Increment is atomic, so messages created concurrently still get distinct ids.
        int nextId = Interlocked.Increment(ref lastId);
        return nextId;
      }
      catch (Exception)
      {
        return Interlocked.Exchange(ref lastId, 1);
      }
    }

    /// <summary>
    /// Identification of this kind of message.
    /// </summary>
    public int Id { get; }

    /// <summary>
    /// Importance of this message.
    /// </summary>
    public MessageSeverity Severity { get; }

    /// <summary>
    /// Message text
    /// </summary>
    public string Text { get; }

    /// <summary>
    /// Message timestamp.
    /// </summary>
    public DateTime TimeStamp { get; }
    
    /// <summary>
    /// The tag for this message.
    /// </summary>
    public object Tag { get; set; }

    /// <summary>
    /// The wait for the associated info message.
    /// </summary>
    public IWait Wait { get; }

    public override string ToString()
    {
      // Shows only the first letter of the severity, for example "12:03:04.005 [E] text" for
      // Error.
      return $"{TimeStamp:HH:mm:ss.fff} [{$"{Severity}".Substring(0,1)}] {Text}";
    }
  }
}
