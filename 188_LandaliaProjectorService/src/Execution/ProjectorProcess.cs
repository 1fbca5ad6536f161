/*
 * Wraps a started Process whose standard error is redirected, reading that stream asynchronously
 * once and turning it into an Error after the process exits. Either WaitForExit starts the read
 * before blocking, and GetError reuses that same read.
 */
namespace Landalia.Projector.Service.Execution
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;

    using Landalia.Projector.Model;

    internal class ProjectorProcess : IProjectorProcess
    {
        private readonly Process process;

        private bool disposed;

        private Task<string> errorReader;

        public ProjectorProcess(Process process)
        {
            this.process = process ?? throw new ArgumentNullException("process");
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public int ExitCode => this.process.ExitCode;

        public void WaitForExit()
        {
            // Reading stderr before waiting keeps the child from blocking on a full error pipe
            // while this thread waits for it to exit.
            this.StartErrorReader();
            this.process.WaitForExit();
        }

        public bool WaitForExit(TimeSpan timeout)
        {
            this.StartErrorReader();
            return this.process.WaitForExit((int)timeout.TotalMilliseconds);
        }

        public void Kill()
        {
            this.process.Kill();
        }

        public Error GetError()
        {
            if (!this.process.HasExited)
            {
                throw new InvalidOperationException("Getting the errors is only possible after the process has exited.");
            }

            // If no wait has started the read, it starts here; Result blocks until the stream
            // ends.
            string error = this.StartErrorReader().Result;
            try
            {
                return Error.Parser.ParseJson(error);
            }
            catch (Exception)
            {
                // Output that is not valid Error JSON is returned raw as the message, under the
                // fixed code -666 and type UnknownError.
                return new Error { Code = -666, Message = error, Type = "UnknownError" };
            }
        }

        private Task<string> StartErrorReader()
        {
            return this.errorReader ?? (this.errorReader = this.process.StandardError.ReadToEndAsync());
        }

        /// <summary>
        /// Disposes the wrapped Process only once; later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.process.Dispose();
            }

            this.disposed = true;
        }
    }
}
