/*
 * Shows messages from a source by key with format parameters, optionally with a tag and a jump
 * URI. It also checks whether a message is set by key, by number, or as a kernel system message.
 */
using System;

namespace BelneVel.Common.ApplicationServices.Messaging {
  public interface IMessageService {
    bool IsKernelSystemMessageSet(int messageNumber);

    bool IsMessageSet(string source, string messageKey);

    bool IsMessageSet(string source, int messageNumber);

    IMessage Show(string source, string key, params object[] parameters);

    IMessage Show(string source, string key, object tag, Uri jumpUri, params object[] parameters);
  }
}
