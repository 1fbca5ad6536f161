using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlInterpreter;

namespace LanviTix.MotionSimulation.Krl.Messaging
{
  /// <summary>
  /// Interpreter messages collection
  /// </summary>
  internal class InterpreterMessages : IMessages, IInterpreterMessages
  {
    #region private readonly fields

    private readonly List<InterpreterMessage> messages;

    #endregion

    #region public constructors

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    public InterpreterMessages()
    {
      this.messages = new List<InterpreterMessage>();
    }

    #endregion

    #region public events

    /// <summary>
    /// Raised when messages collection has changed.
    /// </summary>
    public event EventHandler<MessagesChangedEventArgs> Changed;
    
    #endregion

    #region public methods

    /// <summary>
    /// Adds an interpreter message to this collection.
    /// </summary>
    /// <param name="krlMessage">Message to add.</param>
    /// <returns>Message id</returns>
    int IInterpreterMessages.AddMessage(KrlMessage krlMessage)
    {
      IMessage message = AddMessage(ToSeverity(krlMessage.Type), krlMessage.FormattedText, krlMessage);
      // Statement messages are logged as Protocol but report handle 0, so the interpreter never
      // gets a usable handle for them.
      return krlMessage.Type != MessageType.Statement ? message.Id : 0;
    }

    /// <summary>
    /// Return true if message exists
    /// </summary>
    /// <param name="handle"></param>
    /// <returns></returns>
    bool IInterpreterMessages.ContainsMessage(int handle)
    {
      return Contains(handle);
    }

    /// <summary>
    /// Removes interpreter message with given handle from the collection. Handle=-1 for all messages removal.
    /// </summary>
    /// <param name="handle"> Message id to remove, -1 for Clear() </param>
    /// <returns> True if removed, False otherwise </returns>
    bool IInterpreterMessages.RemoveMessage(int handle)
    {
      // A handle of -1 clears every message and always reports success.
      if (handle == -1)
      {
        Clear();
        return true;
      }
      return Remove(handle);
    }

    /// <summary>
    /// Returns a list of KrlMessages which are contained in this collection.
    /// </summary>
    /// <returns>Enumerator list of </returns>
    IEnumerable<KrlMessage> IInterpreterMessages.GetMessages()
    {
      foreach (IMessage message in this)
      {
        // Only messages built from a KrlMessage carry one as their tag. Wait messages and other
        // directly added messages are skipped.
        if (message.Tag is KrlMessage krlMessage)
          yield return krlMessage;
      }
    }

    #region IEnumerable implementation

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// Gets the enumerator of this list.
    /// </summary>
    /// <returns>List enumerator</returns>
    public IEnumerator<IMessage> GetEnumerator()
    {
      return this.messages.GetEnumerator();
    }

    #endregion

    #endregion

    #region public properties

    /// <summary>
    /// Gets the number of items in this collection.
    /// </summary>
    public int Count => this.messages.Count(m => m.Severity != MessageSeverity.Protocol);

    /// <summary>
    /// Gets an interpreter message by its index in this collection.
    /// </summary>
    /// <param name="index">Index of the message</param>
    /// <returns>interpreter message at the given index</returns>
    public IMessage this[int index] => this.messages[index];

    #endregion

    #region public member functions

    /// <summary>
    /// Simulate wait with given index.
    /// </summary>
    /// <param name="waitMessageId">Message identifier holding wait object.</param>
    public void SimulateWait(int waitMessageId)
    {
      InterpreterMessage message = this.messages.FirstOrDefault(m => m.Id.Equals(waitMessageId));
      if (message != null && message.Severity==MessageSeverity.Info)
      {
        // An Info message without a wait object has nothing to simulate, so it is simply
        // dismissed.
        if (message.Wait != null)
          message.Wait.Simulate();
        else
          Remove(message);
      }
    }

    /// <summary>
    /// Remove acknowledgeable message.
    /// </summary>
    /// <param name="messageId"> Index of message to delete. </param>
    public void Acknowledge(int messageId)
    {
      InterpreterMessage message = this.messages.FirstOrDefault(m => m.Id.Equals(messageId));
      if (message != null)
      {
        // Only Error and Protocol messages can be acknowledged. Info and Notification messages
        // stay in the list.
        if (message.Severity == MessageSeverity.Error || message.Severity == MessageSeverity.Protocol)
        {
          Remove(message);
        }
      }
    }

    /// <summary>
    /// Adds the log message to the collection of messages.
    /// </summary>
    /// <param name="message"> Message we want to add to collection of messages. </param>
    public void Add(InterpreterMessage message)
    {
      // Newest messages come first, so index 0 is always the latest addition.
      this.messages.Insert(0, message);
      Changed?.Invoke(this, new MessagesChangedEventArgs(MessageChangeType.Added, message));
    }

    /// <summary>
    /// Clears the collection of messages.
    /// </summary>
    public void Clear()
    {
      this.messages.Clear();
      Changed?.Invoke(this, new MessagesChangedEventArgs(MessageChangeType.Cleared, null));
    }

    /// <summary>
    /// Removes the message from the collection of messages.
    /// </summary>
    /// <param name="message"> Message we want to remove out of collection of messages. </param>
    public bool Remove(InterpreterMessage message)
    {
      // A null message, including the result of a failed lookup, is a no-op, and no Changed event
      // fires.
      if (message == null)
      {
        return false;
      }
      int index = this.messages.IndexOf(message);
      if (index < 0)
      {
        return false;
      }
      this.messages.RemoveAt(index);
      Changed?.Invoke(this, new MessagesChangedEventArgs(MessageChangeType.Removed, message));
      return true;
    }

    /// <summary>
    /// Removes the info message from collection of messages.
    /// </summary>
    /// <param name="wait"> Wait to double check the message. </param>
    public void Remove(IWait wait)
    {
      // Matches by reference. A null wait matches the first message that has no wait.
      Remove(this.messages.FirstOrDefault(m=>m.Wait==wait));
    }

    /// <summary>
    /// Removes the message with corresponding id from collection of messages.
    /// </summary>
    /// <param name="id"> Identifier to find right message. </param>
    /// <returns> True if message is removed, false otherwise. </returns>
    public bool Remove(int id)
    {
      return Remove(this.messages.FirstOrDefault(x => x.Id == id));
    }

    /// <summary>
    /// Check if message list contains a message with message id
    /// </summary>
    /// <param name="id"> Identifier to find right message. </param>
    /// <returns> True if message is found, false otherwise. </returns>
    public bool Contains(int id)
    {
      return this.messages.Any(x => x.Id == id);
    }
    #endregion

    #region private member functions

    /// <summary>
    /// Converts the message info type to message severity type.
    /// </summary>
    /// <param name="messageInfoType">Interpreter message type to convert.</param>
    /// <returns> Message severity type. </returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    private static MessageSeverity ToSeverity(MessageType messageInfoType)
    {
      switch (messageInfoType)
      {
        case MessageType.Statement:
          return MessageSeverity.Protocol;
        case MessageType.Success:
          return MessageSeverity.Notification;
        case MessageType.Wait:
          return MessageSeverity.Info;
        case MessageType.Error:
          return MessageSeverity.Error;
        default:
          // Any message type that is not mapped throws here before the message is added.
          throw new ArgumentOutOfRangeException(nameof(messageInfoType), messageInfoType, null);
      }
    }


    /// <summary>
    /// Adds a message with a given severity into collection of messages.
    /// </summary>
    /// <param name="severity">Severity of the message</param>
    /// <param name="text">Message text</param>
    /// <param name="tag">Message tag</param>
    /// <returns>Interpreter message with given parameters.</returns>
    private IMessage AddMessage(MessageSeverity severity, string text, object tag)
    {
      InterpreterMessage message = new InterpreterMessage(severity, text) {Tag = tag};
      Add(message);
      return message;
    }
    #endregion
  }
}
