/*
 * Covers three helpers: a job pool that runs a shell script, parses its output and retries it on
 * failure; feature flags gathered from enums marked with FeatureFlags; and a delay invoker that
 * merges repeated calls into one. Pool events arrive on other threads, so they are collected in a
 * ConcurrentQueue and checked only after WaitAll returns.
 */
namespace CoreUtil.Tests
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using BelneVel.CoreUtil.FeatureFlags;
    using BelneVel.CoreUtil.FeatureFlags.FeatureFlagManagerComponent;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.JobPool;
    using BelneVel.CoreUtil.Misc;
    using Xunit;

    /// <summary>
    /// The attribute argument becomes each flag's Category and the member names become flag names,
    /// which is how the flag test finds "Second".
    /// </summary>
    [FeatureFlags("TestGroup")]
    public enum TestFlags
    {
        First,
        Second
    }

    public class JobsAndFlagsTests
    {
        [Fact]
        public void JobPoolReportsOutputProgressAndRetriesAFailingJob()
        {
            var script = Path.Combine(Path.GetTempPath(), "job-" + Guid.NewGuid().ToString("N") + ".sh");
            var progress = DataContractSerializerHelper.SerializeToString(new ProgressMessage(40) { Info = "copy" });
            // The script prints a plain line, a serialized ProgressMessage and a line on stderr,
            // then exits with code 3. Each run therefore yields one message of each kind and a
            // failing exit code.
            File.WriteAllText(script, "echo started\necho '" + progress + "'\necho oops >&2\nexit 3\n");
            var events = new ConcurrentQueue<string>();
            try
            {
                using (var pool = new JobPool(2, true))
                {
                    pool.JobStarted += (s, e) => events.Enqueue("start " + e.Job.Request.Retries);
                    pool.JobMessage += (s, e) => events.Enqueue(e.EventType + " " + e.Message);
                    pool.JobProgress += (s, e) => events.Enqueue("progress " + e.Progress.Percentage + " " + e.Progress.Info);
                    pool.JobExited += (s, e) =>
                    {
                        events.Enqueue("exit " + e.Job.ExitCode);
                        // With 1 as the second argument, a retry comes back after the first run
                        // only. The pool therefore sees starts with Retries 0 and 1 and then
                        // stops.
                        var retry = e.Job.Request.GetRetry(TimeSpan.FromMilliseconds(50), 1);
                        if (retry != null)
                        {
                            ((JobPool)s).Add(retry);
                        }
                    };
                    pool.Add(new JobRequest { JobId = "a", ProcessPath = "/bin/sh", Arguments = script });
                    Assert.True(pool.WaitAll(TimeSpan.FromSeconds(30)));
                }
            }
            finally
            {
                File.Delete(script);
            }

            var all = events.ToList();
            Assert.Equal(new[] { "start 0", "start 1" }, all.Where(e => e.StartsWith("start")));
            Assert.Equal(2, all.Count(e => e == "exit 3"));
            Assert.Equal(2, all.Count(e => e == "progress 40 copy"));
            // Stdout lines arrive with the Information event type and stderr lines with Error.
            Assert.Contains("Information started", all);
            Assert.Contains("Error oops", all);
        }

        [Fact]
        public void FeatureFlagsComeFromMarkedEnumsAndAreInactiveUntilSwitchedOn()
        {
            // The flag descriptor and IsFeatureActive share state, so setting IsActive on the
            // descriptor switches Second on while First stays off.
            var flag = FeatureFlagManager.GetAvailableFeatureFlags().Single(f => f.Category == "TestGroup" && f.Name == "Second");
            Assert.False(FeatureFlagManager.IsFeatureActive(TestFlags.Second));
            flag.IsActive = true;
            Assert.True(FeatureFlagManager.IsFeatureActive(TestFlags.Second));
            Assert.False(FeatureFlagManager.IsFeatureActive(TestFlags.First));
        }

        [Fact]
        public void DelayInvokerRunsOnceAfterTheLastCall()
        {
            int calls = 0;
            using (var done = new ManualResetEventSlim())
            using (var invoker = new DelayInvoker(() => { Interlocked.Increment(ref calls); done.Set(); }, TimeSpan.FromMilliseconds(200)))
            {
                // Two calls 50 ms apart fall inside the 200 ms delay and collapse into one run.
                // The 400 ms sleep afterwards confirms that no second run follows.
                invoker.CallActionDelayed();
                Thread.Sleep(50);
                invoker.CallActionDelayed();
                Assert.True(done.Wait(5000));
                Thread.Sleep(400);
                Assert.Equal(1, calls);

                invoker.CallActionDelayed();
                // Cancelling before the delay elapses drops the pending call, so the count stays
                // at 1.
                invoker.Cancel();
                Thread.Sleep(400);
                Assert.Equal(1, calls);
            }
        }
    }
}
