using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using BelneVel.Update.Client;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Messages;

namespace BelneVel.Update.UiBase.ViewModels
{
    /// <summary>
    /// One update job of a controller: its state, its latest message and, once finished, its result files.
    /// Changes of the job are reported as property changes, on the dispatcher's thread when one is given.
    /// </summary>
    public class UpdateJobViewModel : INotifyPropertyChanged
    {
        private readonly IDispatcher dispatcher;
        private IUpdateMessage lastMessage;
        private bool resultFilesRead;

        public UpdateJobViewModel(IUpdateJob job, IUpdateClient client)
            : this(job, client, null)
        {
        }

        public UpdateJobViewModel(IUpdateJob job, IUpdateClient client, IDispatcher dispatcher)
        {
            UpdateJob = job ?? throw new ArgumentNullException(nameof(job));
            UpdateClient = client ?? throw new ArgumentNullException(nameof(client));
            this.dispatcher = dispatcher;
            job.StateChanged += (s, e) => OnJobChanged(nameof(State));
            job.IsActiveChanged += (s, e) => OnJobChanged(nameof(IsActive));
            job.MessageAdded += (s, e) => SetLastMessage(e.Message);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IUpdateJob UpdateJob { get; }

        public IUpdateClient UpdateClient { get; }

        public string Id => UpdateJob.Id;

        public DateTime CreationDate => UpdateJob.CreationDate;

        public IUpdateInstructionSet InstructionSet => UpdateJob.InstructionSet;

        public UpdateJobState State => UpdateJob.State;

        public bool IsActive => UpdateJob.IsActive;

        /// <summary>
        /// The newest message of the job, or null while it has none.
        /// </summary>
        public IUpdateMessage LastMessage => lastMessage;

        /// <summary>
        /// The job's result files, read once the job is no longer active.
        /// </summary>
        public ObservableCollection<ResultFileViewModel> ResultFiles { get; } = new ObservableCollection<ResultFileViewModel>();

        /// <summary>
        /// Reads the job's messages again and, once it has ended, its result files.
        /// </summary>
        public virtual void Refresh()
        {
            var newest = UpdateJob.GetMessages(CultureInfo.CurrentUICulture)?.OrderBy(m => m.MessageTime).LastOrDefault();
            if (newest != null)
            {
                SetLastMessage(newest);
            }

            if (!UpdateJob.IsActive && !resultFilesRead)
            {
                var files = UpdateJob.GetResultFiles().Select(f => new ResultFileViewModel(f)).ToList();
                resultFilesRead = true;
                Run(() =>
                {
                    foreach (var file in files)
                    {
                        ResultFiles.Add(file);
                    }
                });
            }

            OnJobChanged(nameof(State));
        }

        protected void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private void SetLastMessage(IUpdateMessage message)
        {
            if (lastMessage != null && message.MessageTime < lastMessage.MessageTime)
            {
                return;
            }

            lastMessage = message;
            OnJobChanged(nameof(LastMessage));
        }

        private void OnJobChanged(string propertyName) => Run(() => OnPropertyChanged(propertyName));

        private void Run(Action action)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
