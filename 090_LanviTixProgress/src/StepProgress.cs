/*
 * Maps steps taken one after another onto one overall 0 to 1 range. The caller moves CurrentStep
 * forward with NextStep and takes a child reporter from GetChildProgress for the step in progress.
 * The child's percentage fills that step's slice. A child keeps the step index it was created
 * with, so it should be taken after the matching NextStep call.
 */
using System;
using System.Collections;

namespace LanviTix.Progress
{
    public class StepProgress
    {
        private StepProgress(int stepCount, IProgressReporter overallProgress)
        {
            StepCount = stepCount;
            OverallProgress = overallProgress ?? throw new ArgumentNullException("overallProgress");
            // Zero steps give StepSize 0, and every report is then 0.
            StepSize = stepCount == 0 ? 0 : 1.0 / stepCount;
            CurrentStep = 0;
        }

        public int CurrentStep { get; private set; }

        public IProgressReporter OverallProgress { get; }

        public int StepCount { get; }

        public double StepSize { get; }

        public static StepProgress Create(int stepCount, IProgressReporter overallProgress)
        {
            return new StepProgress(stepCount, overallProgress);
        }

        public static StepProgress Create(ICollection collection, IProgressReporter overallProgress)
        {
            return new StepProgress(collection.Count, overallProgress);
        }

        public void NextStep()
        {
            CurrentStep++;
            // Reports the start of the new step; with 4 steps, the second NextStep sends 0.5.
            Report(CurrentStep, 0);
        }

        public IProgressReporter GetChildProgress()
        {
            return new InnerStepProgress(CurrentStep, this);
        }

        public override string ToString()
        {
            return OverallProgress.ToString();
        }

        private void Report(int step, double stepProgress)
        {
            double percentage = StepSize * step + stepProgress * StepSize;
            OverallProgress.Report(percentage);
        }

        private void ReportChildProgress(int step, ProgressData value)
        {
            // Example with 4 steps: a child of step 2 at 0.5 gives 0.25 * 2 + 0.5 * 0.25 = 0.625;
            // unlike NextStep, this passes title and status on.
            double percentage = StepSize * step + value.Percentage * StepSize;
            OverallProgress.Report(new ProgressData(value.Title, value.Status, percentage));
        }

        private sealed class InnerStepProgress : ProgressReporterBase
        {
            private readonly int        stepIndex;
            private readonly StepProgress stepProgress;

            public InnerStepProgress(int stepIndex, StepProgress stepProgress)
            {
                this.stepIndex   = stepIndex;
                this.stepProgress = stepProgress;
            }

            public override void Report(ProgressData value)
            {
                stepProgress.ReportChildProgress(stepIndex, value);
            }
        }
    }
}
