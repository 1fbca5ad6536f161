/*
 * A handle to a projector run: wait with or without a timeout, kill it, and read its exit code and
 * parsed error.
 */
namespace Landalia.Projector.Service.Execution
{
    using System;

    using Landalia.Projector.Model;

    public interface IProjectorProcess : IDisposable
    {
        int ExitCode { get; }

        void WaitForExit();

        bool WaitForExit(TimeSpan timeout);

        void Kill();

        Error GetError();
    }
}
