using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalysis.View
{
    /// <summary>
    /// The notifications of the project analysis as shown by the status bar indicator.
    /// </summary>
    public class AnalyzerViewModel : INotificationService, INotifyPropertyChanged
    {
        private readonly object notificationsLock = new object();

        /// <summary>
        /// The thread the view model was made on (the UI thread); the list is changed there.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        private bool analysisEnabled;

        private bool isBusy;

        private bool isOpen;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyzerViewModel"/> class.
        /// </summary>
        /// <param name="component">The project analysis component the view model belongs to.</param>
        public AnalyzerViewModel(ProjectAnalysisComponent component)
        {
            this.Notifications = new ObservableCollection<AnalyzerResult>();
            this.Start = () => this.IsBusy = true;
            this.Stop = () => this.IsBusy = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<AnalyzerResult> Notifications { get; private set; }

        /// <summary>
        /// Gets or sets what runs when an analysis run starts.
        /// </summary>
        public Action Start { get; set; }

        /// <summary>
        /// Gets or sets what runs when an analysis run finishes.
        /// </summary>
        public Action Stop { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether new notifications open the list by themselves.
        /// </summary>
        public bool AutoNotify { get; set; }

        public bool AnalysisEnabled
        {
            get { return this.analysisEnabled; }
            set { this.Set(ref this.analysisEnabled, value, nameof(this.AnalysisEnabled)); }
        }

        public bool IsBusy
        {
            get { return this.isBusy; }
            private set { this.Set(ref this.isBusy, value, nameof(this.IsBusy)); }
        }

        public bool IsOpen
        {
            get { return this.isOpen; }
            set { this.Set(ref this.isOpen, value, nameof(this.IsOpen)); }
        }

        public bool IsEmpty
        {
            get
            {
                lock (this.notificationsLock)
                {
                    return this.Notifications.Count == 0;
                }
            }
        }

        /// <summary>
        /// Gets the most severe result type listed as the state converter reads it: "Error", "Warning", else "None".
        /// </summary>
        public string State
        {
            get
            {
                lock (this.notificationsLock)
                {
                    var worst = this.Notifications.Count == 0 ? ResultType.Info : this.Notifications.Max(n => n.ResultType);
                    return worst == ResultType.Info ? "None" : worst.ToString();
                }
            }
        }

        /// <inheritdoc />
        public void AddNotification(AnalyzerResult result)
        {
            this.OnUiThread(() => this.Add(result));
        }

        /// <inheritdoc />
        public void ClearNotifications(bool includeFixedResults)
        {
            this.OnUiThread(() => this.RemoveWhere(n => includeFixedResults || !IsStillAvailable(n)));
        }

        /// <inheritdoc />
        public void ClearNotifications(string source)
        {
            this.OnUiThread(() => this.RemoveWhere(n => n.SourceId == source && !IsStillAvailable(n)));
        }

        /// <inheritdoc />
        public void RemoveNotification(AnalyzerResult result)
        {
            this.OnUiThread(() => this.RemoveWhere(n => n == result));
        }

        private void Add(AnalyzerResult result)
        {
            // Ignored results and a result already listed under its id are not added again.
            lock (this.notificationsLock)
            {
                if (IgnoredResults.IsIgnored(result.Id) || this.Notifications.Any(n => n.Id == result.Id))
                {
                    return;
                }

                this.Notifications.Add(result);
            }

            this.OnNotificationsChanged();
            if (this.AutoNotify)
            {
                this.IsOpen = true;
            }
        }

        /// <summary>
        /// Applies a solution of a listed result; a result whose solution succeeded leaves the list.
        /// </summary>
        public void Apply(AnalyzerResult result, Solution solution)
        {
            if (solution.Solve != null && solution.Solve(solution.Tag))
            {
                this.RemoveNotification(result);
            }
        }

        /// <summary>
        /// The analyzers report from worker threads; the bound list is changed on the UI thread.
        /// </summary>
        private void OnUiThread(Action action)
        {
            if (this.context == null || SynchronizationContext.Current == this.context)
            {
                action();
            }
            else
            {
                this.context.Post(_ => action(), null);
            }
        }

        private static bool IsStillAvailable(AnalyzerResult result)
        {
            return result is IFixedAnalyzerResult fixedResult && fixedResult.StillAvailableAfterNextAnalyzeCall();
        }

        private void RemoveWhere(Func<AnalyzerResult, bool> predicate)
        {
            AnalyzerResult[] removed;
            lock (this.notificationsLock)
            {
                removed = this.Notifications.Where(predicate).ToArray();
                foreach (var result in removed)
                {
                    this.Notifications.Remove(result);
                }
            }

            if (removed.Length == 0)
            {
                return;
            }

            foreach (var result in removed)
            {
                result.Dispose();
            }

            this.OnNotificationsChanged();
        }

        private void OnNotificationsChanged()
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.IsEmpty)));
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.State)));
        }

        private void Set(ref bool field, bool value, string propertyName)
        {
            if (field != value)
            {
                field = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
