/*
 * View model for a WPF progress window that is also an IProgressReporter. The constructors resolve
 * the options, the shell and the UI dispatcher, and set up the cancel command and token from an
 * optional CancellationTokenSource. Show or ShowDialog builds a view bound to this object, turns
 * off shell interaction and displays the view through the dispatcher. Close and Dispose close the
 * view and restore the saved interaction state. Every Report overload ends in
 * Report(ProgressData), which updates the bindable properties; each raises PropertyChanged only
 * when its value changes.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using LanviTix.Progress.Properties;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Progress
{
    public class ProgressDialog : IProgressDialog, INotifyPropertyChanged
    {
        private readonly Dispatcher dispatcher;
        private readonly ProgressOptions progressOptions;
        private readonly IShell shell;
        private CancelCommand cancelCommand;
        private string cancelDescription;
        private CancellationToken cancellationToken;
        private string description;
        private bool disposed;
        private bool hasStatusInformation;
        private bool isIndeterminate;
        private double percent;
        private int percentAbsolute;
        private string statusInformation;
        private ProgressDialogView view;

        public ProgressDialog()
            : this(ProgressOptions.Default(), null)
        {
        }

        public ProgressDialog(CancellationTokenSource cancellationTokenSource)
            : this(ProgressOptions.Default(), cancellationTokenSource)
        {
        }

        public ProgressDialog(ProgressOptions progressOptions)
            : this(progressOptions, null)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shell interaction state saved by Show or ShowDialog and restored on close; it starts
        /// true, so a Close before any Show turns interaction on.
        /// </summary>
        private bool wasInteractionAllowed = true;

        /// <summary>
        /// Resolves the shell from the Caliburn.Micro IoC container and takes the dispatcher of
        /// WpfApplication.MainWindow; the shorter constructors chain here with default options
        /// and/or no token source.
        /// </summary>
        public ProgressDialog(ProgressOptions progressOptions, CancellationTokenSource cancellationTokenSource)
            : this(progressOptions, IoC.Get<IShell>(), WpfApplication.MainWindow.Dispatcher, cancellationTokenSource)
        {
        }

        public ProgressDialog(ProgressOptions progressOptions, IShell shell, Dispatcher dispatcher,
                              CancellationTokenSource cancellationTokenSource)
        {
            if (progressOptions == null) {
                throw new ArgumentNullException("progressOptions");
            }

            if (shell == null) {
                throw new ArgumentNullException("shell");
            }

            if (dispatcher == null) {
                throw new ArgumentNullException("dispatcher");
            }

            this.progressOptions = progressOptions;
            this.shell = shell;
            this.dispatcher = dispatcher;
            // Description is the text the view shows, while OriginalDescription keeps the base
            // text, so each titled report rebuilds Description from it instead of appending to the
            // previous one.
            Description = this.progressOptions.Description;
            OriginalDescription = this.progressOptions.Description;
            IsIndeterminate = this.progressOptions.IsIndeterminate;
            // A null cancel text in the options falls back to the resource string.
            CancelDescription = this.progressOptions.CancelDescription ?? Resources.CancelButton;
            HasStatusInformation = this.progressOptions.HasStatusInformation;
            // A null source still yields a command, whose CanExecute is then false, and the token
            // becomes CancellationToken.None, which makes IsCancellable false.
            CancelCommand = new CancelCommand(cancellationTokenSource);
            CancellationToken = cancellationTokenSource?.Token ?? CancellationToken.None;
        }

        ~ProgressDialog()
        {
            // On the finalizer path Dispose(false) only marks the object disposed and never
            // touches the view or the shell.
            Dispose(false);
        }

        public void Close()
        {
            // The view is closed on the dispatcher's thread; view is null if the dialog was never
            // shown, and interaction is restored in both cases.
            dispatcher.Invoke(() =>
                              {
                                  view?.Close();
                              });
            shell.IsInteractionAllowed = wasInteractionAllowed;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Report(ProgressData value)
        {
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            // A title that is not blank is appended to the base text, so base "Exporting" with
            // title "Part 2" shows "Exporting - Part 2".
            if (!string.IsNullOrWhiteSpace(value.Title)) {
                Description = OriginalDescription + " - " + value.Title;
            } else {
                Description = OriginalDescription;
            }

            // Values above 1 are read on a 0 to 100 scale and divided by 100, and other values as
            // a 0 to 1 fraction: 45 becomes 0.45 and 0.3 stays 0.3, giving PercentAbsolute 45 and
            // 30.
            Percent = value.Percentage > 1 ? value.Percentage / 100.0 : value.Percentage;
            PercentAbsolute = (int)Math.Round(Percent * 100);
            StatusInformation = value.Status;
        }

        /// <summary>
        /// These overloads fill missing parts with null or 0 and all end in Report(ProgressData),
        /// so a status-only report also sets the bar to 0.
        /// </summary>
        public void Report(double percentage)
        {
            Report(null, percentage);
        }

        public void Report(string status)
        {
            Report(status, 0);
        }

        public void Report(string status, double percentage)
        {
            Report(null, status, percentage);
        }

        public void Report(string title, string status)
        {
            Report(title, status, 0);
        }

        public void Report(string title, string status, double percentage)
        {
            Report(new ProgressData(title, status, percentage));
        }

        public void Show()
        {
            // The view binds to this object and is owned by the application's main window; the
            // current interaction state is saved before it is switched off.
            view = new ProgressDialogView(this) {Owner = Application.Current.MainWindow};
            wasInteractionAllowed = shell.IsInteractionAllowed;
            shell.IsInteractionAllowed = false;
            // Show returns once the window is open, so interaction stays off until Close or
            // Dispose.
            dispatcher.Invoke(() => view.Show());
        }

        public void ShowDialog()
        {
            view = new ProgressDialogView(this) {Owner = Application.Current.MainWindow};
            wasInteractionAllowed = shell.IsInteractionAllowed;
            shell.IsInteractionAllowed = false;
            // ShowDialog blocks until the window closes, and interaction is restored right after.
            dispatcher.Invoke(() => view.ShowDialog());
            shell.IsInteractionAllowed = wasInteractionAllowed;
        }

        public CancellationToken CancellationToken
        {
            get => cancellationToken;
            internal set
            {
                if (value.Equals(cancellationToken)) {
                    return;
                }

                cancellationToken = value;
                RaisePropertyChanged("CancellationToken");
                // IsCancellable is derived from the token, so its change is announced as well.
                RaisePropertyChanged("IsCancellable");
            }
        }

        public CancelCommand CancelCommand
        {
            get => cancelCommand;
            internal set
            {
                // CancelCommand does not override Equals, so this compares references and any new
                // command instance raises the event.
                if (Equals(value, cancelCommand)) {
                    return;
                }

                cancelCommand = value;
                RaisePropertyChanged("CancelCommand");
            }
        }

        public string CancelDescription
        {
            get => cancelDescription;
            internal set
            {
                if (value == cancelDescription) {
                    return;
                }

                cancelDescription = value;
                RaisePropertyChanged("CancelDescription");
            }
        }

        public string Description
        {
            get => description;
            internal set
            {
                if (value == description) {
                    return;
                }

                description = value;
                RaisePropertyChanged("Description");
            }
        }

        public string OriginalDescription { get; internal set; }

        public bool HasStatusInformation
        {
            get => hasStatusInformation;
            internal set
            {
                if (value == hasStatusInformation) {
                    return;
                }

                hasStatusInformation = value;
                RaisePropertyChanged("HasStatusInformation");
            }
        }

        /// <summary>
        /// A token from any CancellationTokenSource differs from None, so a dialog built with a
        /// source stays cancellable even after cancellation.
        /// </summary>
        public bool IsCancellable => CancellationToken != CancellationToken.None;

        public bool IsIndeterminate
        {
            get => isIndeterminate;
            private set
            {
                if (value == isIndeterminate) {
                    return;
                }

                isIndeterminate = value;
                RaisePropertyChanged("IsIndeterminate");
            }
        }

        public double Percent
        {
            get => percent;
            private set
            {
                // double.Equals treats NaN as equal to NaN, so repeated NaN reports raise no
                // event, unlike ==.
                if (value.Equals(percent)) {
                    return;
                }

                percent = value;
                RaisePropertyChanged("Percent");
            }
        }

        public int PercentAbsolute
        {
            get => percentAbsolute;
            private set
            {
                if (value == percentAbsolute) {
                    return;
                }

                percentAbsolute = value;
                RaisePropertyChanged("PercentAbsolute");
            }
        }

        public string StatusInformation
        {
            get => statusInformation;
            private set
            {
                if (value == statusInformation) {
                    return;
                }

                statusInformation = value;
                RaisePropertyChanged("StatusInformation");
            }
        }

        public static ProgressDialog Indeterminate()
        {
            // The object initializer can use the private IsIndeterminate setter because it runs
            // inside this class, and it overrides the value from the default options.
            return new ProgressDialog {IsIndeterminate = true};
        }

        public static ProgressDialog Progress()
        {
            return new ProgressDialog();
        }

        public static ProgressDialog WithOptions(ProgressOptions options)
        {
            return new ProgressDialog(options);
        }

        public static ProgressDialog WithOptions(ProgressOptions options, CancellationTokenSource cancellationTokenSource)
        {
            return new ProgressDialog(options, cancellationTokenSource);
        }

        /// <summary>
        /// Only an explicit Dispose closes the view and restores interaction; disposed is set on
        /// both paths, so a second Dispose does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed) {
                if (disposing) {
                    Close();
                }
            }

            disposed = true;
        }

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
