/*
 * Checks that a motion stopped right after Execute still reaches its target once it is continued.
 * A single PTP block runs on the delayed simulation with delays of 10 ms and 20 ms, and Stop and
 * Continue follow immediately. TargetReached must then set the wait handle within five seconds.
 */
using System;
using System.Threading;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using Xunit;

namespace Krl.Tests
{
    public class DelayedMotionSimulationExecutionTests
    {
        [Fact]
        public void MotionStoppedAtOnceRunsOnContinue()
        {
            using (var execution = new DelayedMotionSimulationExecution(TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(20)))
            using (var reached = new ManualResetEventSlim())
            {
                execution.TargetReached += (sender, e) => reached.Set();

                execution.Execute(MotionCommands.SingleMotionBlock(1, MotionCommands.Ptp(7, null, (IJointsTargetDescription)null)));
                execution.Stop();
                execution.Continue();

                Assert.True(reached.Wait(TimeSpan.FromSeconds(5)));
            }
        }
    }
}
