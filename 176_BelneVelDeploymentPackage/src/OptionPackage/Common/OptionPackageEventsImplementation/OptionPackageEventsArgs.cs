using System;
using BelneVel.CoreUtil.Logging;
using BelneVel.Contracts.Properties;

namespace BelneVel.DeploymentPackage.OptionPackage.Common.OptionPackageEventsImplementation
{
    /// <summary>
    ///  OptionPackageEvents arguments.
    /// </summary>
    public class OptionPackageEventsArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionPackageEventsArgs"/> class.
        /// </summary>
        /// <param name="optionPackageEventType">Type of the option package event.</param>
        public OptionPackageEventsArgs(OptionPackageEventTypes optionPackageEventType, string name, Version version)
        {            
            this.LandaliaOptionPackageName = name;
            this.LandaliaOptionPackageVersion = version;
            this.OptionPackageEventType = optionPackageEventType;
        }

        /// <summary>
        /// Gets or sets the name of the landalia option package.
        /// </summary>
        /// <value>
        /// The name of the landalia option package.
        /// </value>
        public string LandaliaOptionPackageName { get; set; }

        /// <summary>
        /// Gets or sets the landalia option package version.
        /// </summary>
        /// <value>
        /// The landalia option package version.
        /// </value>
        public Version LandaliaOptionPackageVersion { get; set; }

        /// <summary>
        /// Gets or sets the type of the option package event.
        /// </summary>
        /// <value>
        /// The type of the option package event.
        /// </value>
        public OptionPackageEventTypes OptionPackageEventType { get; set; }

        /// <summary>
        /// Gets the text and log, dependent of the option package operation executed event.
        /// </summary>
        /// <param name="type">The type.</param>
        public void GetTextAndLog(OptionPackageEventTypes type)
        {

            // The type passed in is used, not the stored event type, and each resource text gets
            // the name as {0} and the version as {1}.
            switch (type)
            {
                case OptionPackageEventTypes.Installing:
                        var installingEvenMessage = EventMessageFormattedWithNameWithVersion(Resources.OptionPackageEventInstalling);
                        LogMessages(installingEvenMessage);
                    break;
                case OptionPackageEventTypes.Installed:
                        var installedEvenMessage = EventMessageFormattedWithNameWithVersion(Resources.OptionPackageEventInstalled);
                        LogMessages(installedEvenMessage);
                    break;
                case OptionPackageEventTypes.Updating:
                        var updatingEvenMessage = EventMessageFormattedWithNameWithVersion(Resources.OptionPackageEventUpdating);
                        LogMessages(updatingEvenMessage);
                    break;
                case OptionPackageEventTypes.Deleting:
                        var deletingEvenMessage = EventMessageFormattedWithNameWithVersion(Resources.OptionPackageEventDeleting);
                        LogMessages(deletingEvenMessage);
                    break;
                case OptionPackageEventTypes.Deleted:
                        var deletedEvenMessage = EventMessageFormattedWithNameWithVersion(Resources.OptionPackageEventDeleted);
                        LogMessages(deletedEvenMessage);
                    break;
                default:
                    // Any other event type, including ones added to the enum later, throws instead
                    // of logging nothing.
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        /// <summary>
        /// Gets the formatted string used in event text.
        /// </summary>
        /// <param name="baseText">The base text.</param>
        /// <returns>The text formatted with the name and version of the option package.</returns>
        private string EventMessageFormattedWithNameWithVersion(string baseText)
        {
            // A null version or name formats as an empty string.
            return string.Format(baseText, this.LandaliaOptionPackageName, this.LandaliaOptionPackageVersion);
        }

        /// <summary>
        /// Logs the message twice, so it appears in event window as well as in debug log.
        /// </summary>
        /// <param name="message">The message.</param>
        private void LogMessages(string message)
        {
            // The same text goes to both loggers so that it shows in the event window and in the
            // debug log.
            MessageLogger.WriteInfo("General", message);
            DebugLogger.WriteInfo("General", message);
        }
    }
}
