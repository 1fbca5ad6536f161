namespace BelneVel.Debugging
{
  using BelneVel.Contracts.Monitoring;
  using BelneVel.OnlineServicesFacade;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using JetBrains.Annotations;
  using BelneVel.Contracts.DeviceInfoService;

  /// <summary>
  /// Represents a class for handling debugger messages.
  /// </summary>
  public class KrcDebuggerMessages : IDebuggerMessages, IDisposable
  {
    private readonly IDebugger debugger;
    private readonly IRuntimeMessageWindowFacade messageWindowFacade;
    private readonly Dictionary<string, DebuggerMessage> messages = new Dictionary<string, DebuggerMessage>();
    private bool disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="KrcDebuggerMessages"/> class.
    /// </summary>
    /// <param name="debugger">The debugger.</param>
    /// <param name="target">The target krc.</param>
    /// <param name="credentialProvider">Provider for provision of login credentials.</param>
    /// <exception cref="ArgumentNullException">Thrown when a parameter is null.</exception>
    public KrcDebuggerMessages(IDebugger debugger, DeviceInfo target, ICredentialProvider credentialProvider)
      : this(debugger, new RuntimeMessageWindowFacade(target, credentialProvider))
    {
    }

    /// <summary>
    /// Subscribes at once, so change events can arrive before any GetMessages call. The public
    /// constructor builds a RuntimeMessageWindowFacade from the target and credentials.
    /// </summary>
    internal KrcDebuggerMessages(IDebugger debugger, [NotNull] IRuntimeMessageWindowFacade messageWindowFacade)
    {
      this.debugger = debugger ?? throw new ArgumentNullException(nameof(debugger));
      this.messageWindowFacade = messageWindowFacade ?? throw new ArgumentNullException(nameof(messageWindowFacade));

      this.debugger.Attached += this.OnAttached;
      this.debugger.Detached += this.OnDetached;
      this.messageWindowFacade.MessagesChanged += this.OnMessagesChanged;
    }

    /// <summary>
    /// Event is fired when a debugger message was added
    /// </summary>
    public event EventHandler<DebuggerMessageChangedEventArgs> Added;

    /// <summary>
    /// Event is fired when a debugger message was removed
    /// </summary>
    public event EventHandler<DebuggerMessageChangedEventArgs> Removed;

    /// <summary>
    /// True, if the handler supports acknowledgement. If true, <see cref="Acknowledge"/> can be invoked
    /// </summary>
    public bool SupportsAcknowledgement => false;

    /// <summary>
    /// Acknowledge a message. For this, always check the flag <see cref="SupportsAcknowledgement"/> first to see if it is supported at all
    /// </summary>
    /// <param name="messageId">The id of the message to acknowledge</param>
    /// <exception cref="NotSupportedException">thrown when <see cref="SupportsAcknowledgement"/> is false</exception>
    public void Acknowledge(string messageId)
    {
      // SupportsAcknowledgement is always false, so this always throws, as does Simulate.
      throw new NotSupportedException("Acknowledge not supported.");
    }

    /// <summary>
    /// Simulate a message for a variable. If a simulation handler exists for that variable,
    /// the boolean signal is set or a text message is created and displayed
    /// </summary>
    /// <param name="messageId">The id of the message to simulate</param>
    /// <exception cref="NotSupportedException">Thrown when not supported</exception>
    public void Simulate(string messageId)
    {
      throw new NotSupportedException("Simulate not supported.");
    }

    /// <summary>
    /// Gets all existing debugger messages
    /// </summary>
    /// <returns>A list of <see cref="DebuggerMessage"/></returns>
    public IEnumerable<DebuggerMessage> GetMessages()
    {
      // An empty dictionary triggers a reload, so while the controller reports no messages every
      // call asks the facade again.
      if (!this.messages.Any())
      {
        this.LoadMessages();
      }

      // This is the dictionary's live value collection, so later additions and removals show
      // through it. A change while a caller enumerates it makes that enumeration throw.
      return this.messages.Values;
    }

    /// <summary>
    /// Disposes the message list, detaching from change events
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <inheritdoc />
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          this.debugger.Attached -= this.OnAttached;
          this.debugger.Detached -= this.OnDetached;
          this.messageWindowFacade.MessagesChanged -= this.OnMessagesChanged;
          this.messages.Clear();
        }
      }

      this.disposed = true;
    }

    private static DebuggerMessage GetMessage(RuntimeDisplayMessage runtimeMessage)
    {
      return new DebuggerMessage
      {
        Id = runtimeMessage.Id.ToString(), Text = runtimeMessage.Text, TimeStamp = runtimeMessage.TimeStamp, Severity = GetSeverity(runtimeMessage.Type)
      };
    }

    private static DebuggerMessageSeverity GetSeverity(RuntimeDisplayMessageType runtimeMessageType)
    {
      switch (runtimeMessageType)
      {
        case RuntimeDisplayMessageType.InformationReport:
          return DebuggerMessageSeverity.Info;

        case RuntimeDisplayMessageType.StatusReport:
          return DebuggerMessageSeverity.State;

        case RuntimeDisplayMessageType.WaitReport:
          return DebuggerMessageSeverity.Wait;

        case RuntimeDisplayMessageType.DialogQueries:
          return DebuggerMessageSeverity.Dialog;

        case RuntimeDisplayMessageType.AcknowledgeReport:
          return DebuggerMessageSeverity.Quitt;

        case RuntimeDisplayMessageType.EventReport:
          return DebuggerMessageSeverity.Event;

        default:
          // Any other message type is reported as Info.
          return DebuggerMessageSeverity.Info;
      }
    }

    private void HandleNewItems(RuntimeDisplayMessageChanges changes)
    {
      if (changes.NewItems == null)
      {
        return;
      }

      foreach (var message in changes.NewItems)
      {
        var m = GetMessage(message);
        // Ids already held are skipped, so a repeated announcement neither duplicates the entry
        // nor raises Added twice.
        if (!this.messages.ContainsKey(m.Id))
        {
          this.messages.Add(m.Id, m);
          this.Added?.Invoke(this, new DebuggerMessageChangedEventArgs(m.Id, m));
        }
      }
    }

    private void HandleOldItems(RuntimeDisplayMessageChanges changes)
    {
      if (changes.OldItems == null)
      {
        return;
      }

      foreach (var message in changes.OldItems)
      {
        var m = GetMessage(message);
        // Only known ids are removed. Removed carries the id alone.
        if (this.messages.ContainsKey(m.Id))
        {
          this.messages.Remove(m.Id);
          this.Removed?.Invoke(this, new DebuggerMessageChangedEventArgs(m.Id));
        }
      }
    }

    private void LoadMessages()
    {
      this.messages.Clear();
      var changes = this.messageWindowFacade.GetMessages();

      foreach (var m in changes.Select(GetMessage))
      {
        // Ids must be unique here, because a repeated id makes Dictionary.Add throw. A bulk load
        // raises no Added events.
        this.messages.Add(m.Id, m);
      }
    }

    private void OnAttached(object sender, EventArgs e)
    {
      this.LoadMessages();
    }

    private void OnDetached(object sender, EventArgs args)
    {
      // Clearing on detach raises no Removed events. The list is filled again when the debugger
      // attaches.
      this.messages.Clear();
    }

    private void OnMessagesChanged(object sender, MessagesChangedEventArgs args)
    {
      if (args.Changes == null)
      {
        return;
      }

      // New items are applied before old ones, so a message listed in both within one change set
      // ends up removed.
      this.HandleNewItems(args.Changes);
      this.HandleOldItems(args.Changes);
    }
  }
}
