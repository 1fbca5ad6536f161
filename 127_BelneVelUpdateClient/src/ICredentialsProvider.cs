/*
 * Holds a settable user name and password, with an event to signal that they changed.
 */
using System;

namespace BelneVel.Update.Client
{
    public interface ICredentialsProvider
    {
        event EventHandler Changed;

        string Password { get; set; }

        string Username { get; set; }
    }
}
