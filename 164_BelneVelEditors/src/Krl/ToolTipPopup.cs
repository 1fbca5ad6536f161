/*
 * Popup that closes itself ten seconds after it opens. The timer is created enabled, OnOpened
 * restarts it on every opening, and each tick stops it and sets IsOpen to false.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using JetBrains.Annotations;

namespace BelneVel.Editors.Krl
{
    public class ToolTipPopup : Popup
    {
        [NotNull]
        private readonly DispatcherTimer autoCloseTimer;

        #region constructor
        public ToolTipPopup()
        {
            autoCloseTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(10),
                IsEnabled = true,
            };

            autoCloseTimer.Tick += OnTimerElapsed;
        }
        #endregion constructor

        #region methods
        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);

            if (IsOpen)
            {
                // Stopping before starting resets the countdown, so it runs a full ten seconds
                // from each opening.
                autoCloseTimer.Stop();
                autoCloseTimer.Start();
            }
        }

        private void OnTimerElapsed(object sender, EventArgs e)
        {
            autoCloseTimer.Stop();
            IsOpen = false;
        }
        #endregion methods
    }
}
