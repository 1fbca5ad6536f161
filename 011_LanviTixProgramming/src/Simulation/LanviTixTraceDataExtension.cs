/*
 * Records trace data for each KRL interpreter and reports timer results as messages. When an
 * interpreter is created, its debug scope is looked up by interpreter type, the extension
 * subscribes to that trace data's TimerStopped event, and a TraceRecorder feeds the scope's
 * collector. Both are stored in dictionaries keyed by InterpreterType, so at most one interpreter
 * of each type is tracked at a time. Disposing an interpreter, or the extension itself,
 * unsubscribes and disposes the recorders.
 */
using System;
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Debugging.Timers;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Tracing;
using TelveVo.Create3D;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace LanviTix.Programming.Simulation
{
    /// <summary>
    /// Extension for orchestrating trace data recording in LANDALIA.Sim.
    /// </summary>
    public class LanviTixTraceDataExtension : IKrlInterpreterExtension, IDisposable
    {
        /// <summary>
        /// Not null-checked here; GetRobotName tolerates a null scope through the null-conditional
        /// access.
        /// </summary>
        private readonly IRobotDebugScope robotDebugScope;
        private readonly IMessageService messages;

        private readonly Dictionary<InterpreterType, TraceRecorder> currentRecorders;
        private readonly Dictionary<InterpreterType, ITraceData> currentTraceData;
        private bool disposed;

        /// <summary>
        /// Creates a new <see cref="LanviTixTraceDataExtension"/> object.
        /// </summary>
        /// <param name="robotDebugScope">The robot debug scope used for recording.</param>
        /// <param name="messages">A service for appending output messages to the message center.</param>
        public LanviTixTraceDataExtension(IRobotDebugScope robotDebugScope, IMessageService messages)
        {
            this.robotDebugScope = robotDebugScope;
            this.messages = messages;
            this.currentRecorders = new Dictionary<InterpreterType, TraceRecorder>();
            this.currentTraceData = new Dictionary<InterpreterType, ITraceData>();
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public void OnInterpreterCreated(IKrlController controller, IKrlInterpreter interpreter)
        {
            // Converts the interpreter's own type value to the controller-core InterpreterType
            // used as the dictionary key and debug-scope selector.
            var type = (InterpreterType)interpreter.InterpreterType;
            var debugScope = this.robotDebugScope.GetInterpreterDebugScope(type);
            var traceData = debugScope.TraceData;
            // Dictionary.Add throws ArgumentException if an interpreter of the same type is
            // created again before the first is disposed.
            this.currentTraceData.Add(type, traceData);
            traceData.TimerStopped += OnTimerStopped;
            // The recorder ties the interpreter to the scope's collector and lives until the
            // interpreter is disposed or Dispose runs.
            var recorder = new TraceRecorder(interpreter, debugScope.GetTraceDataCollector());
            this.currentRecorders.Add(type, recorder);
        }

        /// <inheritdoc />
        public void OnInterpreterDisposing(IKrlController controller, IKrlInterpreter interpreter)
        {
            var type = (InterpreterType)interpreter.InterpreterType;

            // Unknown types are skipped, so disposing an interpreter that was never registered
            // does nothing.
            if (this.currentTraceData.TryGetValue(type, out var traceData))
            {
                this.currentTraceData.Remove(type);
                traceData.TimerStopped -= OnTimerStopped;
            }

            if (this.currentRecorders.TryGetValue(type, out var recorder))
            {
                recorder.Dispose();
                this.currentRecorders.Remove(type);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by this object and optionally releases the managed resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Detaches the handler from every remaining trace data object, so no timer
                    // message is produced after disposal.
                    foreach (var traceData in this.currentTraceData.Values)
                    {
                        traceData.TimerStopped -= OnTimerStopped;
                    }

                    this.currentTraceData.Clear();

                    foreach (var recorder in this.currentRecorders.Values)
                    {
                        recorder.Dispose();
                    }

                    this.currentRecorders.Clear();
                }

                this.disposed = true;
            }
        }

        private void OnTimerStopped(object sender, TimerStopEventArgs e)
        {
            // The sender is the ITraceData that raised TimerStopped; the handler is only attached
            // to such objects.
            var data = (ITraceData)sender;
            var summary = data.GetTimerSummary(e.Statement, e.Index);
            var text = TraceDataExtensions.FormatDefault(summary.CurrentCalculatedTime, true, true);
            // The resource format receives the timer index, the formatted time and the robot name
            // as arguments 0 to 2.
            var message = string.Format(Properties.Resources.TimerOutput, e.Index, text, GetRobotName());

            this.messages.AppendMessage(message);
        }

        private string GetRobotName()
        {
            var component = this.robotDebugScope?.RobotComponent;
            if (component != null && component.IsValid)
                return component.Name;
            // Placeholder used when there is no scope, no component, or the component is no longer
            // valid.
            return "???";
        }
    }
}
