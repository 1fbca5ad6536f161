/*
 * Tracks one optional package that is installed on demand and exposes its installation info, state
 * and busy flag as change-notifying properties. Each time the installation state changes, the new
 * state is logged if it is NotFound, and the provider's text for that state is appended to a
 * nested message history. The history renders as one display string that it chooses by the owner's
 * current state. Message additions call back into the owner so that listeners are told the
 * StateMessage property changed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public class OnDemandOptionPackage : INotifyPropertyChanged
    {
        private readonly IOnDemandResourceProvider onDemandResourceProvider;
        private OnDemandPackageInstallationInfo installationInfo;
        private OnDemandPackageInstallationState installationState;
        private bool isOperationInProgress;

        /// <summary>
        /// Both arguments must be non-null; StateMessage is built last and keeps a reference back
        /// to this instance, which it reads when rendering.
        /// </summary>
        public OnDemandOptionPackage([NotNull] OptionPackageInfo optionInProject, [NotNull] IOnDemandResourceProvider onDemandResourceProvider)
        {
            this.onDemandResourceProvider = onDemandResourceProvider ?? throw new ArgumentNullException(nameof(onDemandResourceProvider));
            OptionInProject = optionInProject ?? throw new ArgumentNullException(nameof(optionInProject));
            StateMessage = new OnDemandOptionPackageStateMessage(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Change notification fires only when a different object is assigned, so mutating the
        /// current info object raises nothing here.
        /// </summary>
        public OnDemandPackageInstallationInfo InstallationInfo
        {
            get => installationInfo;
            set
            {
                if (ReferenceEquals(installationInfo, value))
                    return;
                installationInfo = value;
                OnPropertyChanged(nameof(InstallationInfo));
            }
        }
        public OnDemandPackageInstallationState InstallationState
        {
            get => installationState;
            set
            {
                if (value == installationState)
                    return;

                // A NotFound transition is logged with the package name and version before the
                // state is stored.
                if (value == OnDemandPackageInstallationState.NotFound)
                    MessageLogger.WriteError("General", "SpecificPackageNotFound", "BelneVel.BrisaLio.Properties.Resources", $"{OptionInProject.Name}, {OptionInProject.Version}");

                // The field is set before the message is added so that the RefreshMessage raised
                // inside AddMessage, and any rendering it triggers, already sees the new state.
                installationState = value;

                StateMessage.AddMessage(value, onDemandResourceProvider.GetStateMessageFromInstallationState(installationState));

                OnPropertyChanged(nameof(InstallationState));
                OnPropertyChanged(nameof(StateMessage));
            }
        }
        public bool IsOperationInProgress
        {
            get => isOperationInProgress;
            set
            {
                if (value == isOperationInProgress)
                    return;

                isOperationInProgress = value;

                OnPropertyChanged(nameof(IsOperationInProgress));
            }
        }
        /// <summary>
        /// Plain auto-properties raise no PropertyChanged, unlike the three backed properties
        /// above.
        /// </summary>
        public bool IsUpdate { get; set; }
        public OptionPackageInfo OptionInProject { get; }
        public LandaliaOptionPackage OptionPackage { get; set; }
        public OnDemandOptionPackageStateMessage StateMessage { get; }

        /// <summary>
        /// Called by the nested message history after each addition, since the history itself does
        /// not implement INotifyPropertyChanged.
        /// </summary>
        private void RefreshMessage()
        {
            OnPropertyChanged(nameof(StateMessage));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Append-only history of state and free-form messages whose rendered text depends on the
        /// owning package's current state.
        /// </summary>
        public sealed class OnDemandOptionPackageStateMessage
        {
            private readonly OnDemandOptionPackage onDemandOptionPackage;
            private readonly List<MessageItem> messages = new List<MessageItem>(8);

            public OnDemandOptionPackageStateMessage([NotNull] OnDemandOptionPackage onDemandOptionPackage)
            {
                this.onDemandOptionPackage = onDemandOptionPackage ?? throw new ArgumentNullException(nameof(onDemandOptionPackage));
            }

            /// <summary>
            /// A null state message converts to null rather than throwing.
            /// </summary>
            public static implicit operator string(OnDemandOptionPackageStateMessage stateMessage)
            {
                return stateMessage?.ToString();
            }

            /// <summary>
            /// Messages added here carry no installation state, which is what marks them for the
            /// combined text shown on failure.
            /// </summary>
            public void AddMessage([NotNull] string message)
            {
                if (string.IsNullOrWhiteSpace(message))
                    throw new ArgumentException("Value cannot be null or whitespace.", nameof(message));

                messages.Add(new MessageItem(message));

                onDemandOptionPackage.RefreshMessage();
            }
            public void AddMessage(OnDemandPackageInstallationState installationState, [NotNull] string message)
            {
                if (string.IsNullOrWhiteSpace(message))
                    throw new ArgumentException("Value cannot be null or whitespace.", nameof(message));

                messages.Add(new MessageItem(installationState, message));

                onDemandOptionPackage.RefreshMessage();
            }
            /// <summary>
            /// At least one message must exist, because Last throws on an empty list.
            /// </summary>
            public override string ToString()
            {
                if (onDemandOptionPackage.InstallationState != OnDemandPackageInstallationState.Failed)
                    return messages.Last().Message;

                // On Failed only the stateless messages are shown, so detail text added through
                // the one-argument overload takes precedence over the generic state text.
                var noEntries = messages.Where(x => x.InstallationState == null).ToArray();

                if (!noEntries.Any())
                    return messages.Last().Message;

                var message = new StringBuilder();

                foreach (var entry in noEntries)
                {
                    // Entries are separated by a blank line: for "A" then "B" the result is "A",
                    // two line breaks, then "B".
                    if (message.Length > 0)
                    {
                        message.AppendLine();
                        message.AppendLine();
                    }

                    message.Append(entry.Message);
                }

                return message.ToString();
            }

            /// <summary>
            /// Equality compares rendered text without regard to case, against either a plain
            /// string or another state message.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is string x
                    ? Equals(x)
                    : obj is OnDemandOptionPackageStateMessage y
                    && Equals(y);
            }
            private bool Equals(OnDemandOptionPackageStateMessage other)
            {
                return ToString().Equals(other.ToString(), StringComparison.InvariantCultureIgnoreCase);
            }
            private bool Equals(string other)
            {
                return ToString().Equals(other, StringComparison.InvariantCultureIgnoreCase);
            }

            /// <summary>
            /// The hash comes from the owning package, not from the rendered text that Equals
            /// compares.
            /// </summary>
            public override int GetHashCode()
            {
                return onDemandOptionPackage.GetHashCode();
            }

            #region MessageItem
            private sealed class MessageItem
            {
                /// <summary>
                /// A null installation state marks a free-form message; the text must be non-empty.
                /// </summary>
                public MessageItem(OnDemandPackageInstallationState? installationState, [NotNull] string message)
                {
                    InstallationState = installationState;
                    if (string.IsNullOrEmpty(message))
                        throw new ArgumentException("Value cannot be null or empty.", nameof(message));

                    Message = message;
                }
                public MessageItem([NotNull] string message)
                    : this(null, message)
                { }

                public OnDemandPackageInstallationState? InstallationState { get; }
                public string Message { get; }
            }
            #endregion
        }
    }
}
