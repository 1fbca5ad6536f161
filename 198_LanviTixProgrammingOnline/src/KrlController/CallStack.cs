/*
 * Keeps a snapshot of a runtime interpreter's call stack as a list of interpreter steps, and
 * raises Changed when a refresh finds a difference. SetRuntimeInterpreter swaps the source
 * interpreter, moves the UpdateCompleted subscription to it and refreshes at once without raising
 * Changed. Each later UpdateCompleted refreshes the list and MotionStep, and raises Changed if
 * either one moved. The owning Interpreter passes its runtime interpreter on to this class
 * whenever it swaps its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.KrlController.Core;
using LanviTix.ProgrammingCore.Online;
using BelneVel.OnlineServicesFacade;

namespace LanviTix.Programming.Online.KrlController
{
    internal sealed class CallStack : ICallStack
    {
        private readonly Interpreter interpreter;
        private readonly IOnlineKrlFileSystem fileSystem;
        private bool disposed;
        private RuntimeInterpreter runtimeInterpreter;
        /// <summary>
        /// The list is always replaced as a whole and never edited in place, so an enumerator taken
        /// earlier keeps walking the old list.
        /// </summary>
        private List<InterpreterStep> steps;
        private readonly object runtimeInterpreterLock = new object();

        public CallStack([NotNull] Interpreter interpreter, [CanBeNull] RuntimeInterpreter originalInterpreter, IOnlineKrlFileSystem fileSystem)
        {
            this.interpreter = interpreter ?? throw new ArgumentNullException(nameof(interpreter));
            this.fileSystem = fileSystem;
            steps = new List<InterpreterStep>();

            SetRuntimeInterpreter(originalInterpreter);
        }

        ~CallStack()
        {
            Dispose(disposing: false);
        }

        public event EventHandler Changed;
        public IEnumerator<IInterpreterStep> GetEnumerator()
        {
            return steps.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public int Count => steps.Count;

        public IInterpreterStep this[int index] => steps[index];

        public IInterpreter Interpreter => interpreter;

        /// <summary>
        /// The last entry is taken as the running step; this is null when the stack is empty.
        /// </summary>
        public IInterpreterStep CurrentStep => steps.LastOrDefault();

        /// <summary>
        /// Holds the runtime's MoveLine when that is set, else CurrentStep.
        /// </summary>
        public IInterpreterStep MotionStep { get; private set; }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribes first so the previous interpreter's updates stop reaching this stack. The
        /// refresh runs inside the lock and its result is ignored, so no Changed event fires here.
        /// </summary>
        internal void SetRuntimeInterpreter([CanBeNull] RuntimeInterpreter candidate)
        {
            lock (runtimeInterpreterLock)
            {
                if (runtimeInterpreter != null)
                {
                    runtimeInterpreter.UpdateCompleted -= OnUpdateCompleted;
                }

                runtimeInterpreter = candidate;

                UpdateCallStack();
                if (runtimeInterpreter != null)
                {
                    runtimeInterpreter.UpdateCompleted += OnUpdateCompleted;
                }
            }
        }

        private void Dispose(bool disposing)
        {
            disposed = true;
        }

        private void OnUpdateCompleted(object sender, EventArgs args)
        {
            if (UpdateCallStack())
            {
                RaiseChanged();
            }
        }
        private void RaiseChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private bool UpdateCallStack()
        {
            if (runtimeInterpreter == null)
            {
                return false;
            }

            bool updated = false;

            // SequenceEqual uses InterpreterStep's value equality, so a rebuilt list whose entries
            // match in path, line and flags counts as unchanged and leaves steps as it was.
            if (!runtimeInterpreter.CallStack.Select(item => item.ToInterpreterStep(fileSystem)).ToList().SequenceEqual(steps))
            {
                updated = true;
                steps = runtimeInterpreter.CallStack.Select(item => item.ToInterpreterStep(fileSystem)).ToList();
            }

            IInterpreterStep motionStep = runtimeInterpreter.MoveLine == null ? CurrentStep : runtimeInterpreter.MoveLine.ToInterpreterStep(fileSystem);
            if (motionStep != null && !motionStep.Equals(MotionStep))
            {
                updated = true;
                MotionStep = runtimeInterpreter.MoveLine == null ? CurrentStep : runtimeInterpreter.MoveLine.ToInterpreterStep(fileSystem);
            }
            else if(motionStep == null)
            {
                updated = true;
                MotionStep = null;
            }

            return updated;
        }
    }
}
