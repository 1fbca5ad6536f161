using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Windows.Threading;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    /// <summary>
    ///     The reboot dialog view model.
    /// </summary>
    public class RebootDialogViewModel : ViewModel
    {
        private readonly IExtensionManager extensionManager;

        private readonly IEnumerable<InstalledOptionData> optionsToDispose;

        private readonly DispatcherTimer rebootTimer;

        private int countdown;

        private int elapsedTime;

        private int totalTime;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RebootDialogViewModel" /> class.
        /// </summary>
        /// <param name="serviceProvider">
        ///     The service Provider for the Application.
        /// </param>
        /// <param name="extensionManager">
        ///     The extension Manager.
        /// </param>
        /// <param name="optionsToDispose">
        ///     The installed options to be disposed before reboot.
        /// </param>
        /// <param name="waitSecondsBeforeReboot">
        ///     The amount of seconds before rebooting.
        /// </param>
        public RebootDialogViewModel(IServiceProvider serviceProvider, IExtensionManager extensionManager, IEnumerable<InstalledOptionData> optionsToDispose, int waitSecondsBeforeReboot)
            : base(serviceProvider)
        {
            this.extensionManager = extensionManager;
            this.optionsToDispose = optionsToDispose;

            rebootTimer = new DispatcherTimer();

            // Countdown starts at TotalTime and ElapsedTime at 0. Each tick moves one second from
            // Countdown to ElapsedTime, so their sum stays TotalTime.
            Countdown = TotalTime = waitSecondsBeforeReboot;
            ElapsedTime = 0;

            // Setup dispatcher timer for the reboot countdown
            rebootTimer.Interval = TimeSpan.FromSeconds(1);
            // The reboot happens on the tick that finds Countdown at zero. With 10 seconds, ticks
            // 1 to 10 count down and tick 11 reboots, about 11 seconds after start. Zero or a
            // negative value reboots on the first tick.
            rebootTimer.Tick += RebootTimerTick;

            RebootCommand = new RelayCommand(o => RebootNow());

            CancelCommand = new RelayCommand(o => Close());

            // The timer starts last, so the tick handler and both commands exist before the first
            // tick.
            rebootTimer.Start();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Multiple Inheritance is not possible here")]
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        ///     Gets or sets the countdown timer.
        /// </summary>
        public int Countdown
        {
            get
            {
                return countdown;
            }

            set
            {
                countdown = value;
                FirePropertyChanged(() => Countdown);
                FirePropertyChanged(() => ElapsedTime);
            }
        }

        /// <summary>
        ///     Gets or sets the elapsed time.
        /// </summary>
        public int ElapsedTime
        {
            get
            {
                return elapsedTime;
            }

            set
            {
                elapsedTime = value;
                FirePropertyChanged(() => ElapsedTime);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Multiple Inheritance is not possible here")]
        public ICommand RebootCommand { get; private set; }

        /// <summary>
        ///     Gets or sets the total time.
        /// </summary>
        public int TotalTime
        {
            get
            {
                return totalTime;
            }

            set
            {
                totalTime = value;
                FirePropertyChanged(() => TotalTime);
            }
        }

        /// <inheritdoc />
        public object View { get; set; }

        /// <summary>
        /// Cancel stops the countdown. The view closes only if it implements IClosableView.
        /// </summary>
        private void Close()
        {
            // Deactivate timer
            rebootTimer.Stop();

            // Close dialog
            if (View is IClosableView window)
            {
                window.Close();
            }
        }

        private void RebootNow()
        {
            // Catalogs of the given options are released before the reboot request. Options
            // without a loaded catalog are skipped.
            foreach (var installedOptionData in optionsToDispose)
            {
                installedOptionData.LoadedOptionCatalog?.Dispose();
            }

            // The timer stops first so no later tick runs RebootNow again.
            rebootTimer.Stop();
            extensionManager.RebootComputer();
        }

        private void RebootTimerTick(object sender, EventArgs e)
        {
            if (Countdown <= 0)
            {
                RebootNow();
                Close();
            }
            else
            {
                Countdown--;
                ElapsedTime++;
            }
        }
    }
}
