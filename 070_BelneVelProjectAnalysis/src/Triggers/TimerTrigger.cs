using System;
using System.Windows.Threading;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Trigger that will raise trigger change on timer elapsed.
    /// </summary>
    public class TimerTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// The timer interval.
        /// </summary>
        private readonly TimeSpan triggerInterval = TimeSpan.FromSeconds(3);

        /// <summary>
        /// Initializes a new instance of the <see cref="TimerTrigger"/> class.
        /// </summary>
        public TimerTrigger()
        {
            // At ApplicationIdle priority a tick waits until the dispatcher is idle, so 3 seconds
            // is a minimum gap. The timer runs from construction.
            var timer = new DispatcherTimer(DispatcherPriority.ApplicationIdle)
            {
                Interval = this.triggerInterval,
                IsEnabled = true
            };

            timer.Tick += (sender, args) => this.RaiseChanged();
        }

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        public override string Name => "TimerElapsed";
    }
}
