using System;
using System.Threading;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Aif
{
    /// <summary>
    /// This class provides access to the compile handling in the Adapter. This object support OnCompileStart, 
    /// OnCompileComplete and OnCompileException event handling.
    /// </summary>
    internal class CompileHandler
    {
        /// <summary>
        /// Both events are manual-reset, so once set they stay set and release every current and
        /// later waiter until a reset in OnApiCompileInitiate or OnCompileStart.
        /// </summary>
        private readonly ManualResetEvent compileStartedEvent;
        private readonly ManualResetEvent compileCompletedEvent;

        public CompileHandler()
        {
            compileStartedEvent = new ManualResetEvent(false);
            compileCompletedEvent = new ManualResetEvent(false);
            State = CompileState.NotCompiling;
            LastCompileException = null;
            IsCompiledByApi = false;
        }

        #region properties

        /// <summary>
        /// Gets the compile state status of the adapter.
        /// </summary>
        public CompileState State
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the compile exception if there was an exception during compilation. In all other cases, the property returns null.
        /// </summary>
        public Exception LastCompileException
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is compiled by API.
        /// </summary>
        public bool IsCompiledByApi
        {
            get;
            private set;
        }

        #endregion
        
        #region methods

        /// <summary>
        /// Starts compilation - called from Adapter when starts compiling API communication configurations.
        /// </summary>
        public void OnApiCompileInitiate()
        {
            State = CompileState.CompileInitiated;
            // Both events are reset here so that the two Wait methods block until this API run
            // actually starts or ends, instead of returning on signals left by the previous run.
            compileStartedEvent.Reset();
            compileCompletedEvent.Reset();
            LastCompileException = null;
            IsCompiledByApi = true;
        }

        /// <summary>
        /// Starts compilation - called from Adapter when starts executing the Compile Command.
        /// </summary>
        public void OnCompileStart()
        {
            State = CompileState.CompileStarted;
            // The completion event is reset so that WaitForCompileCompletion blocks for the length
            // of this run.
            compileStartedEvent.Set();
            compileCompletedEvent.Reset();
        }

        /// <summary>
        /// Finished compilation without any exceptions -  called from Adapter when compilation is finished.
        /// </summary>
        public void OnCompileComplete()
        {
            State = CompileState.NotCompiling;
            // The start event is also set on completion, so a thread waiting for the start is
            // released even if OnCompileStart never ran.
            compileStartedEvent.Set();
            compileCompletedEvent.Set();
        }

        /// <summary>
        /// Finished compilation with an exception - called from Adapter when compilation is finished with an exception.
        /// </summary>
        public void OnCompileException(Exception ex)
        {
            State = CompileState.NotCompiling;
            compileStartedEvent.Set();
            compileCompletedEvent.Set();
            // Only OnApiCompileInitiate clears this; OnCompileStart and OnCompileComplete leave an
            // earlier exception in place.
            LastCompileException = ex;
        }

        /// <summary>
        /// Finished compilation - called from Adapter when compilation is finished.
        /// </summary>
        public void OnApiCompileComplete()
        {
            State = CompileState.NotCompiling;
            compileStartedEvent.Set();
            compileCompletedEvent.Set();
            // IsCompiledByApi is cleared only here; OnCompileComplete and OnCompileException leave
            // it true.
            IsCompiledByApi = false;
        }

        /// <summary>
        /// Blocks the current thread until the current signal is set or the timeout is occurred.
        /// </summary>
        /// <param name="milliseconds">The number of milliseconds to wait, or System.Threading.Timeout.Infinite(-1) to wait indefinitely.</param>
        public bool WaitForCompileStart(int milliseconds)
        {
            // Returns false on timeout; -1 waits indefinitely, and other negative values make
            // WaitOne throw ArgumentOutOfRangeException.
            return compileStartedEvent.WaitOne(milliseconds);
        }

        /// <summary>
        /// Blocks the current thread until the current signal is set or the timeout is occurred.
        /// </summary>
        /// <param name="milliseconds">The number of milliseconds to wait, or System.Threading.Timeout.Infinite(-1) to wait indefinitely.</param>
        public bool WaitForCompileCompletion(int milliseconds)
        {
            return compileCompletedEvent.WaitOne(milliseconds);
        } 
        #endregion
    }
}
