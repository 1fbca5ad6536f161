/*
 * A displayed message with its number, key, module, source, type and jump URI. It can be confirmed
 * or removed, and it raises Removed.
 */
using System;

namespace BelneVel.Common.ApplicationServices.Messaging {
  public interface IMessage {
    event EventHandler<MessageRemovedEventArgs> Removed;

    Uri JumpUri { get; }

    string Key { get; }

    int MessageNumber { get; }

    string Module { get; }

    string Source { get; }

    MessageTypes Type { get; }

    void Confirm();

    void Remove();
  }
}
