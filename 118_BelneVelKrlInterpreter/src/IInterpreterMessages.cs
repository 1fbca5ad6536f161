using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// Provides a messaging queue within an interpreter.
    /// </summary>
    public interface IInterpreterMessages
    {
        /// <summary>
        /// Gets the count of pedning messages.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Sends a message
        /// </summary>
        /// <param name="krlMessage">The KRL message to send (cannot be null).</param>
        /// <returns>The handle of the newly created message in case the message could not be added to the queue it will be discared immediately and the returned handle is <b>-1</b>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="krlMessage"/> is <b>null</b>.</exception>
        int AddMessage(KrlMessage krlMessage);

        /// <summary>
        /// Determines whether the specified handle contains message.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <returns><b>True</b> if the message handle belongs to a known message.</returns>
        bool ContainsMessage(int handle);

        /// <summary>
        /// Removes the message.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <returns><b>True</b> if the handle belongs to a known message which will be removed; otherwise <b>false</b>.</returns>
        bool RemoveMessage(int handle);

        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <returns>The platform related messages.</returns>
        IEnumerable<KrlMessage> GetMessages();
    }
}
