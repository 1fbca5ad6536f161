using Syritia.UIFramework;
using BelneVel.ProjectAnalysis.Triggers;

namespace BelneVel.ProjectAnalyzers.Triggers
{
    /// <summary>
    /// Trigger is raised if the active device controller has changed.
    /// </summary>
    public class ActiveDeviceControllerChangedTrigger : AnalyzerTriggerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveDeviceControllerChangedTrigger"/> class.
        /// </summary>
        /// <param name="uiFramework">UI framework instance.</param>
        public ActiveDeviceControllerChangedTrigger(IUIFramework2 uiFramework)
        {
            // Every value change raises the trigger after 400 ms, including a change to no active
            // controller. The handler is never unsubscribed.
            uiFramework.GetContext("BelneVel.ActiveDeviceController").ValueChanged += (sender, e) =>
            {
                // Add a delay because the context change to late
                RaiseChangedDelayed(400);
            };
        }

        /// <inheritdoc/>
        public override string Name => "ActiveDeviceControllerChangedTrigger";
    }
}
