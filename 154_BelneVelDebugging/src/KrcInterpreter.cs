using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Represents a debugger interpreter
    /// </summary>
    internal class KrcInterpreter : IInterpreter
    {
        private readonly IDebuggerCache debuggerCache;

        private readonly RuntimeInterpreter runtimeInterpreter;

        private readonly IFileStore store;

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="KrcInterpreter" /> class.</summary>
        /// <param name="runtimeInterpreter">The cust interpreter.</param>
        /// <param name="store">The store.</param>
        /// <param name="debuggerCache">The debugger cache.</param>
        /// <param name="isSimulationSystem">Specifies if this interpreter belongs to a simulation system.</param>
        public KrcInterpreter(RuntimeInterpreter runtimeInterpreter, IFileStore store, IDebuggerCache debuggerCache, bool isSimulationSystem)
        {
            this.runtimeInterpreter = runtimeInterpreter;
            this.store = store;
            this.debuggerCache = debuggerCache;
            this.IsSimulationSystem = isSimulationSystem;
        }

        #endregion

        /// <summary>
        /// Gets a value indicating if the interpreter belongs to a simulation system.
        /// </summary>
        public bool IsSimulationSystem { get; }

        #region Properties

        /// <summary>
        /// Gets the type of the interpreter
        /// </summary>
        /// <value>The type.</value>
        public InterpreterType Type => DebugTypesConverter.ConvertInterpreterType(this.runtimeInterpreter.Interpreter);

        /// <summary>
        /// Gets or sets the stepping mode of the targeted interpreter.
        /// </summary>
        /// <value>The step mode.</value>
        public StepModes StepMode
        {
            get => (StepModes)this.runtimeInterpreter.Mode;
            set => this.runtimeInterpreter.SetProgramMode((BelneVel.Contracts.RuntimeManager.ProModes)value);
        }

        /// <summary>
        /// Gets the state of the targeted interpreter
        /// </summary>
        /// <value>The state.</value>
        public InterpreterState State => DebugTypesConverter.ConvertState(this.runtimeInterpreter.State);

        /// <summary>
        /// Pairs each path the interpreter reports with the store's local path for it, keeping the
        /// interpreter's order. An empty list gives an empty result.
        /// </summary>
        public IList<InterpreterFile> GetLinkedFiles()
        {
            IList<string> linkedFiles = this.runtimeInterpreter.GetLinkedFiles();
            var result = new List<InterpreterFile>(linkedFiles.Count);

            foreach (string linkedFile in linkedFiles)
            {
                string storeLocalPath = this.store.GetLocalPath(linkedFile);
                result.Add(new InterpreterFile(linkedFile, storeLocalPath));
            }

            return result;
        }

        /// <summary>
        /// Selects the program
        /// </summary>
        /// <param name="path">The path.</param>
        public void SelectProgram(string path)
        {
            // Stopping and deselecting first means a new selection never leaves the previous
            // program running or selected.
            this.Deselect();
            this.runtimeInterpreter.Select(path);
        }

        /// <summary>
        /// Sets the line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <exception cref="LocalizableException"></exception>
        public void SetLine(int line)
        {
            // find currently selected program:
            string programPath = this.runtimeInterpreter.SelectedProgram;
            // With no program selected there is nothing to map the line onto, so the call does
            // nothing and raises no error.
            if (string.IsNullOrEmpty(programPath))
            {
                // currently no program selected
                return;
            }

            DebuggerInfo debuggerInfo = null;
            // The interpreter may report the path without an extension. The cache is tried with
            // the bare path, then ".src", then ".sub", and the first hit wins. If all three miss,
            // the call returns without error. SelectedProgram uses the same order.
            if (!this.debuggerCache.TryGet(programPath, out debuggerInfo))
            {
                // try .src
                if (!this.debuggerCache.TryGet(programPath + ".src", out debuggerInfo))
                {
                    // try .sub
                    if (!this.debuggerCache.TryGet(programPath + ".sub", out debuggerInfo))
                    {
                        return;
                    }
                }
            }

            // A cache may report success yet return no info; then the line is left unchanged.
            if (debuggerInfo != null)
            {
                int interpreterLine = line - debuggerInfo.LineOffset;
                if (interpreterLine < 1)
                {
                    throw new LocalizableException(new MessageInfo(ExceptionSource.OnlineDiagnostics, 815)
                    { Message = "Invalid line selected" });
                }

                this.runtimeInterpreter.SetLine(interpreterLine);
            }
        }

        /// <summary>
        /// Deselects the currently running program
        /// </summary>
        public void Deselect()
        {
            this.runtimeInterpreter.Stop();
            this.runtimeInterpreter.Deselect();
        }

        /// <summary>
        /// Resets current execution
        /// </summary>
        public void Reset()
        {
            this.runtimeInterpreter.Reset();
        }

        /// <summary>
        /// Starts or continues program execution
        /// </summary>
        public void Start()
        {
            this.runtimeInterpreter.Start();
        }

        /// <summary>
        /// Executing the program up to a given line is not supported.
        /// </summary>
        /// <param name="lineToStop">The line to stop.</param>
        public void Start(int lineToStop)
        {
            // This always throws; callers have to use Start() instead.
            throw new NotSupportedException("Start to line is not supported.");
        }

        /// <summary>
        /// Retrieves program execution state
        /// </summary>
        /// <returns>True if program is still running</returns>
        public bool IsRunning()
        {
            // Only the Running state counts; every other state returns false.
            return this.runtimeInterpreter.State == BelneVel.Contracts.RuntimeManager.ProStates.Running;
        }

        /// <summary>
        /// Interrupts a program run. Program can be continued with next Start call
        /// </summary>
        public void Stop()
        {
            this.runtimeInterpreter.Stop();
        }

        /// <summary>
        /// Gets the currently selected program.
        /// </summary>
        /// <value>The selected program, or <see langword="null"/> if none is selected.</value>
        public InterpreterFile SelectedProgram
        {
            get
            {
                // An empty path and a null path both mean no selection.
                string selectedProgram = this.runtimeInterpreter.SelectedProgram;
                if (string.IsNullOrEmpty(selectedProgram))
                {
                    // no program selected
                    return null;
                }

                DebuggerInfo info;
                // Uses the same lookup order as SetLine: bare path, then ".src", then ".sub". If
                // none matches, the result is null.
                if (this.debuggerCache.TryGet(selectedProgram, out info))
                {
                    return new InterpreterFile(info.RepositoryPath, info.Path);
                }

                // try .src:
                if (this.debuggerCache.TryGet(selectedProgram + ".src", out info))
                {
                    return new InterpreterFile(info.RepositoryPath, info.Path);
                }

                // try .sub:
                if (this.debuggerCache.TryGet(selectedProgram + ".sub", out info))
                {
                    return new InterpreterFile(info.RepositoryPath, info.Path);
                }

                return null;
            }
        }

        public RuntimeInterpreter RuntimeInterpreter => this.runtimeInterpreter;

        public override string ToString()
        {
            // Reading SelectedProgram here queries the interpreter and the cache each time the
            // string is built.
            return $"Type: {this.Type}, State: {this.State}, SelectedProgram: {this.SelectedProgram}";
        }

        #endregion
    }
}
