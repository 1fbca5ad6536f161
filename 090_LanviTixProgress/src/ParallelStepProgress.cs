/*
 * Splits overall progress into a fixed number of steps that may run at the same time. The
 * constructor builds one child reporter per step up front, and each child remembers its latest
 * percentage. Any child report recomputes the total as the sum of every step's percentage times
 * StepSize. Only that number goes to the overall reporter; title and status are dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanviTix.Progress
{
    public class ParallelStepProgress
    {
        private readonly List<InnerStepProgress> stepProgresses;

        private readonly object myLock;

        private ParallelStepProgress(int stepCount, IProgressReporter overallProgress)
        {
            OverallProgress = overallProgress ?? throw new ArgumentNullException("overallProgress");
            // Zero steps give StepSize 0 instead of dividing by zero; with 3 steps it is 1/3.
            StepSize = stepCount == 0 ? 0 : 1.0 / stepCount;
            List<InnerStepProgress> progresses = new List<InnerStepProgress>(stepCount);

            for (int i = 0; i < stepCount; i++) {
                progresses.Add(new InnerStepProgress(this));
            }

            stepProgresses = progresses;
            myLock = new object();
        }

        public IProgressReporter OverallProgress { get; }

        public IReadOnlyList<IProgressReporter> StepProgresses => stepProgresses;

        public double StepSize { get; }

        public static ParallelStepProgress Create(int stepCount, IProgressReporter overallProgress)
        {
            return new ParallelStepProgress(stepCount, overallProgress);
        }

        public static ParallelStepProgress Create(ICollection collection, IProgressReporter overallProgress)
        {
            return new ParallelStepProgress(collection.Count, overallProgress);
        }

        public IProgressReporter GetChildProgress(int step)
        {
            // Step is a zero-based index into the pre-built list; an index outside 0 to
            // stepCount-1 throws from the list.
            return stepProgresses[step];
        }

        public override string ToString()
        {
            return OverallProgress.ToString();
        }

        private void Update()
        {
            // Example with 3 steps at 1, 0.5 and 0: 1/3 + 0.5/3 + 0 = 0.5.
            double result = stepProgresses.Select(s => s.Percentage * StepSize).Sum();
            OverallProgress.Report(result);
        }

        private sealed class InnerStepProgress : ProgressReporterBase
        {
            private readonly ParallelStepProgress stepProgress;

            public InnerStepProgress(ParallelStepProgress stepProgress)
            {
                this.stepProgress = stepProgress;
                Percentage = 0;
            }

            public double Percentage { get; private set; }

            public override void Report(ProgressData value)
            {
                // All children share the parent's lock, so one update runs at a time and the sum
                // reads each stored percentage as a whole.
                lock (stepProgress.myLock) {
                    Percentage = value.Percentage;
                    stepProgress.Update();
                }
            }
        }
    }
}
