/*
 * Splits an interpreter's run time into four buckets: interpreting, waiting for motion, waiting
 * for a signal condition, and waiting a fixed time. SetState is called on each change of state or
 * wait type. From one timestamp, it closes the bucket that was running and opens the one that now
 * applies. Elapsed reads all buckets, including the open one, and converts them to TimeSpans.
 * Timestamps come from the Windows performance counter when it is available, otherwise from
 * DateTime.UtcNow ticks.
 */
using System;
using System.Runtime.InteropServices;

namespace BelneVel.KrlInterpreter.Tracing
{
    internal class InterpreterStopwatch
    {
        #region Static Members
        
        [DllImport("kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long value);
        
        [DllImport("kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long value);

        /// <summary>
        /// Counter ticks per second: the performance-counter frequency, or 10,000,000 when falling
        /// back to DateTime ticks.
        /// </summary>
        public static readonly long Frequency;
        public static readonly bool IsHighResolution;

        /// <summary>
        /// Runs once, before first use, and picks the time source shared by all instances.
        /// </summary>
        static InterpreterStopwatch()
        {
            if (!TryQueryPerformanceFrequency(out Frequency))
            {
                IsHighResolution = false;
                Frequency = TimeSpan.TicksPerSecond;
                TickFrequency = 1d;
            }
            else
            {
                IsHighResolution = true;
                // DateTime ticks per counter tick. With a 3,000,000 Hz counter this is 10,000,000
                // / 3,000,000, about 3.33.
                TickFrequency = 1e7;
                TickFrequency /= Frequency;
            }
        }
        
        // kernel32 exists only on Windows; elsewhere the DateTime fallback above is taken.
        private static bool TryQueryPerformanceFrequency(out long value)
        {
            // An out parameter must be assigned on every path, including the catch that returns
            // false.
            value = 0;
            try { return QueryPerformanceFrequency(out value); }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException) { return false; }
        }

        private static readonly double TickFrequency;
        
        /// <summary>
        /// The raw units differ by source, so these values only mean something after the
        /// DateTimeTicks conversions below.
        /// </summary>
        private static long GetTimestamp()
        {
            if (!IsHighResolution)
            {
                return DateTime.UtcNow.Ticks;
            }
            else
            {
                QueryPerformanceCounter(out long value);
                return value;
            }
        }
        
        /// <summary>
        /// Four wait types count as signal waits, and WaitSec goes to the time-span bucket. Any
        /// other wait type falls into no bucket while the interpreter is Active.
        /// </summary>
        private static bool IsSignalWait(WaitType waitType)
        {
            return waitType == BelneVel.KrlInterpreter.WaitType.WaitFor
                   || waitType == BelneVel.KrlInterpreter.WaitType.ConditionalMove
                   || waitType == BelneVel.KrlInterpreter.WaitType.ConditionalAxisPosition
                   || waitType == BelneVel.KrlInterpreter.WaitType.ConditionalDigitalOutput
                ;
        }
        
        #endregion

        #region Public Members

        /// <summary>
        /// All totals start at zero, so Elapsed is all zeros until SetState moves to Active or
        /// ActiveMotionWait.
        /// </summary>
        public InterpreterStopwatch()
        {
            interpretationElapsed = 0;
            interpretationStartTimeStamp = 0;
            motionWaitElapsed = 0;
            motionWaitStartTimeStamp = 0;
            signalWaitElapsed = 0;
            signalWaitStartTimeStamp = 0;
            timeSpanWaitElapsed = 0;
            timeSpanWaitStartTimeStamp = 0;
            WaitType = null;
            State = InterpreterExecutionState.Initialized;
        }

        public InterpreterExecutionState State { get; private set; }
        /// <summary>
        /// This property has the same name as the WaitType enum, which is why the enum is written
        /// with its full namespace throughout this class.
        /// </summary>
        public WaitType? WaitType { get; private set; }

        public bool IsInterpretationActive
        {
            // Interpretation counts only while Active with no wait. The other three properties
            // also tie each bucket to one combination of state and wait type, so at most one
            // bucket is open at a time.
            get { return State == InterpreterExecutionState.Active && WaitType == null; }
        }

        public bool IsMotionWaitActive
        {
            get { return State == InterpreterExecutionState.ActiveMotionWait; }
        }

        public bool IsSignalWaitActive
        {
            get { return State == InterpreterExecutionState.Active && WaitType != null && IsSignalWait(WaitType.Value); }
        }

        public bool IsTimeSpanWaitActive
        {
            get { return State == InterpreterExecutionState.Active && WaitType == BelneVel.KrlInterpreter.WaitType.WaitSec; }
        }

        public InterpreterTimeSpan Elapsed
        {
            get
            {
                // One timestamp serves all four buckets, so they agree with each other within a
                // single reading.
                var currentTimestamp = GetTimestamp();

                var interpretation = new TimeSpan(GetInterpretationElapsedDateTimeTicks(currentTimestamp));
                var motionWait = new TimeSpan(GetMotionWaitElapsedDateTimeTicks(currentTimestamp));
                var signalWait = new TimeSpan(GetSignalWaitElapsedDateTimeTicks(currentTimestamp));
                var timeSpanWait = new TimeSpan(GetTimeSpanWaitElapsedDateTimeTicks(currentTimestamp));

                return new InterpreterTimeSpan(interpretation, motionWait, signalWait, timeSpanWait);
            }
        }

        /// <summary>
        /// The Start and Stop helpers test the Is...Active properties, which still reflect the old
        /// state and wait type because State and WaitType are updated only at the end. So Stop
        /// closes the bucket that was open, and Start skips a bucket that stays open, keeping its
        /// start time.
        /// </summary>
        public void SetState(InterpreterExecutionState interpreterState, WaitType? waitType)
        {
            // Nothing to do
            if (State == interpreterState && WaitType == waitType)
            {
                // Repeating the current state and wait type changes nothing, so no time moves
                // between buckets.
                return;
            }

            var currentTimestamp = GetTimestamp();

            switch (interpreterState)
            {
                case InterpreterExecutionState.Active:

                    // The interpreter can always interpret again after a motion is interpreted
                    StopMotionWait(currentTimestamp);

                    if (waitType != null)
                    {
                        // Interpreter waits
                        StopInterpretation(currentTimestamp);

                        // Example: going from plain Active to Active with WaitSec closes
                        // interpretation, adding the time since it started. The signal bucket is
                        // left alone because it was not open, and the time-span bucket opens at
                        // this timestamp.
                        if (waitType == BelneVel.KrlInterpreter.WaitType.WaitSec)
                        {
                            // Wait until time expired -> still waiting
                            StopSignalWait(currentTimestamp);
                            StartTimeSpanWait(currentTimestamp);
                        }
                        else
                        {
                            // Wait until signal vanished -> still waiting
                            StopTimeSpanWait(currentTimestamp);
                            // Switching between two signal wait types, such as WaitFor to
                            // ConditionalMove, leaves the signal bucket open with its first start
                            // time, so the wait counts as one continuous span.
                            StartSignalWait(currentTimestamp);
                        }
                    }
                    else
                    {
                        // Interpreter doesn't wait
                        StopSignalWait(currentTimestamp);
                        StopTimeSpanWait(currentTimestamp);

                        StartInterpretation(currentTimestamp);
                    }
                    break;
                case InterpreterExecutionState.ActiveMotionWait:
                    // Interpreter doesn't wait -> Reset everything
                    StopInterpretation(currentTimestamp);
                    StopSignalWait(currentTimestamp);
                    StopTimeSpanWait(currentTimestamp);

                    StartMotionWait(currentTimestamp); 
                    break;
                // Any other state, such as Initialized, closes every bucket. The totals are kept,
                // not reset.
                default:
                    StopInterpretation(currentTimestamp);
                    StopMotionWait(currentTimestamp);
                    StopSignalWait(currentTimestamp);
                    StopTimeSpanWait(currentTimestamp);
                    break;
            }

            State = interpreterState;
            WaitType = waitType;
        }

        #endregion
        
        #region Management of the individual wait times

        /// <summary>
        /// Only records the start. The total grows in StopInterpretation, or is read live in
        /// GetInterpretationRawElapsedTicks.
        /// </summary>
        private void StartInterpretation(long currentTimestamp)
        {
            if (IsInterpretationActive)
            {
                return;
            }

            interpretationStartTimeStamp = currentTimestamp;
        }

        private void StopInterpretation(long currentTimestamp)
        {
            if (!IsInterpretationActive)
            {
                return;
            }

            // Adds raw source ticks. The conversion to DateTime ticks happens only when the value
            // is read.
            interpretationElapsed += (currentTimestamp - interpretationStartTimeStamp);
        }

        private void StartMotionWait(long currentTimestamp)
        {
            if (IsMotionWaitActive)
            {
                return;
            }

            motionWaitStartTimeStamp = currentTimestamp;
        }

        private void StopMotionWait(long currentTimestamp)
        {
            if (!IsMotionWaitActive)
            {
                return;
            }

            motionWaitElapsed += (currentTimestamp - motionWaitStartTimeStamp);
        }

        private void StartSignalWait(long currentTimestamp)
        {
            if (IsSignalWaitActive)
            {
                return;
            }

            signalWaitStartTimeStamp = currentTimestamp;
        }

        private void StopSignalWait(long currentTimestamp)
        {
            if (!IsSignalWaitActive)
            {
                return;
            }

            signalWaitElapsed += (currentTimestamp - signalWaitStartTimeStamp);
        }

        private void StartTimeSpanWait(long currentTimestamp)
        {
            if (IsTimeSpanWaitActive)
            {
                return;
            }

            timeSpanWaitStartTimeStamp = currentTimestamp;
        }

        private void StopTimeSpanWait(long currentTimestamp)
        {
            if (!IsTimeSpanWaitActive)
            {
                return;
            }

            timeSpanWaitElapsed += (currentTimestamp - timeSpanWaitStartTimeStamp);
        }

        // ElapsedTicks
        private long GetInterpretationRawElapsedTicks(long currentTimestamp)
        {
            // While the bucket is open, adds the running span to the closed total. For example,
            // 400 closed plus an open span of 1,000 − 700 gives 700 raw ticks.
            return IsInterpretationActive ? interpretationElapsed + (currentTimestamp - interpretationStartTimeStamp) : interpretationElapsed;
        }

        private long GetInterpretationElapsedDateTimeTicks(long currentTimestamp)
        {
            var rawTicks = GetInterpretationRawElapsedTicks(currentTimestamp);
            
            // Normalize the value to be in DateTime ticks, if necessary.
            const long dateTimeFrequency = TimeSpan.TicksPerSecond;
            // With a 3,000,000 Hz counter, 1,500,000 raw ticks become 1,500,000 × 10,000,000 /
            // 3,000,000 = 5,000,000 DateTime ticks, which is 0.5 s. The fallback source already
            // counts DateTime ticks and is returned unchanged.
            return IsHighResolution ? (long)(rawTicks * ((double)dateTimeFrequency / Frequency)) : rawTicks;
        }

        private long GetMotionWaitRawElapsedTicks(long currentTimestamp)
        {
            return IsMotionWaitActive ? motionWaitElapsed + (currentTimestamp - motionWaitStartTimeStamp) : motionWaitElapsed;
        }

        private long GetMotionWaitElapsedDateTimeTicks(long currentTimestamp)
        {
            var rawTicks = GetMotionWaitRawElapsedTicks(currentTimestamp);
            
            // Normalize the value to be in DateTime ticks, if necessary.
            const long dateTimeFrequency = TimeSpan.TicksPerSecond;
            return IsHighResolution ? (long)(rawTicks * ((double)dateTimeFrequency / Frequency)) : rawTicks;
        }
        
        private long GetSignalWaitRawElapsedTicks(long currentTimestamp)
        {
            return IsSignalWaitActive ? signalWaitElapsed + (currentTimestamp - signalWaitStartTimeStamp) : signalWaitElapsed;
        }

        private long GetSignalWaitElapsedDateTimeTicks(long currentTimestamp)
        {
            var rawTicks = GetSignalWaitRawElapsedTicks(currentTimestamp);
            
            // Normalize the value to be in DateTime ticks, if necessary.
            const long dateTimeFrequency = TimeSpan.TicksPerSecond;
            return IsHighResolution ? (long)(rawTicks * ((double)dateTimeFrequency / Frequency)) : rawTicks;
        }

        private long GetTimeSpanWaitRawElapsedTicks(long currentTimestamp)
        {
            return IsTimeSpanWaitActive ? timeSpanWaitElapsed + (currentTimestamp - timeSpanWaitStartTimeStamp) : timeSpanWaitElapsed;
        }

        private long GetTimeSpanWaitElapsedDateTimeTicks(long currentTimestamp)
        {
            var rawTicks = GetTimeSpanWaitRawElapsedTicks(currentTimestamp);
            
            // Normalize the value to be in DateTime ticks, if necessary.
            const long dateTimeFrequency = TimeSpan.TicksPerSecond;
            return IsHighResolution ? (long)(rawTicks * ((double)dateTimeFrequency / Frequency)) : rawTicks;
        }
        
        #endregion

        // Elapsed
        private long interpretationElapsed;
        /// <summary>
        /// Each pair holds a closed total and the start of the open span, both in raw source ticks.
        /// </summary>
        private long interpretationStartTimeStamp;
        private long motionWaitElapsed;
        private long motionWaitStartTimeStamp;
        private long signalWaitElapsed;
        private long signalWaitStartTimeStamp;
        private long timeSpanWaitElapsed;
        private long timeSpanWaitStartTimeStamp;
    }
}
