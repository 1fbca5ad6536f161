using System;
using System.Collections.Generic;
using BelneVel.Contracts.Monitoring;

namespace BelneVel.OnlineServicesFacade
{
   /// <summary>
   /// facade for getting informations about active messages in the Runtime (for monitoring reasons)
   /// </summary>
   public interface IRuntimeMessageWindowFacade : IDisposable
   {
      /// <summary>
      /// Occurs when connection error occurred.
      /// </summary>
      event EventHandler<ConnectionErrorEventArgs> ConnectionErrorOccurred;

      /// <summary>
      /// Occurs when the runtime messages in the Runtime change.
      /// </summary>
      event EventHandler<MessagesChangedEventArgs> MessagesChanged;

      /// <summary>
      /// Gets the messages.
      /// </summary>
      /// <returns>
      /// A list of runtime display messages contained by the target device in the Runtime when called.
      /// </returns>
      IList<RuntimeDisplayMessage> GetMessages();

      /// <summary>
      /// Determines whether this instance is endpoint reachable.
      /// </summary>
      /// <returns>
      /// <c>true</c> if this instance is endpoint reachable; otherwise, <c>false</c>.
      /// </returns>
      bool IsEndpointReachable();
   }
}
