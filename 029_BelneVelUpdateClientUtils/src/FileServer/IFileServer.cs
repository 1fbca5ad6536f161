/*
 * Contract for a server that publishes files under a base Url and is shut down by Dispose.
 */
using System;

namespace BelneVel.FileServer
{
    public interface IFileServer : IDisposable
    {
        string Url { get; }
    }
}
