/*
 * Collects occurrences of one kind of event and publishes them as a single combined message,
 * either to the Create3D console message service or to the logger. Callers count occurrences with
 * AddInstance, optionally giving a name, and each publish call builds FullMessage from
 * BaseMessage, the count and the names as Style allows. A successful publish resets the counter
 * and names so the next batch starts empty, and nothing is posted while the count is zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Landalia.Logging;
using UX.LanviTix.ProcessLayer.Shared.Properties;
using TelveVo.Create3D;

using System.Linq;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    /// <summary>
    /// The default implementation of <see cref="IMessageHelper"/>.
    /// <para/>
    /// The messages can be published on the Create3D console or as log messages using the landalia systems service "Landalia.Logging".
    /// </summary>
    public class MessageHelper : IMessageHelper
    {
        private readonly ILogger Logger;
        /// <summary>
        /// Names are kept apart from the count: the parameterless AddInstance raises Instances
        /// without adding a name, so Instances can exceed the number of names.
        /// </summary>
        private readonly List<string> namedInstances = new List<string>();

        /// <inheritdoc />
        public LogLevel Urgency { get; set; } = LogLevel.Info;
        /// <inheritdoc />
        public MessageHelperStyle Style { get; set; } = MessageHelperStyle.Count | MessageHelperStyle.List | MessageHelperStyle.Trunk;

        /// <summary>
        /// Constructs a new instance of the <see cref="MessageHelper"/>.
        /// </summary>
        /// <param name="baseMessage">The base message for the messages that are posted.</param>
        /// <param name="logger">An instance of the <see cref="ILogger"/> to post log messages (needed for <see cref="PublishOnLog"/> only).</param>
        public MessageHelper(string baseMessage, ILogger logger)
        {
            this.Logger = logger;
            this.BaseMessage = baseMessage;
            Instances = 0;
        }

        /// <inheritdoc />
        public void AddInstance()
        {
            ++Instances;
        }

        /// <inheritdoc />
        public void AddInstance(string nameOfInstance)
        {
            namedInstances.Add(nameOfInstance);
            ++Instances;
        }

        /// <inheritdoc />
        public void PublishOnConsole()
        {
            if (Instances == 0)
            {
                return;
            }

            // The console service is resolved from the Caliburn.Micro IoC container on each
            // publish, so it must be registered by the time this runs.
            var messageService = Caliburn.Micro.IoC.Get<IMessageService>();
            // Urgency is mapped onto console levels: Severe and Critical become Critical, Error
            // stays Error, Info and unknown values become Warning, and Debug and Verbose become
            // Info.
            switch (Urgency)
            {
                case LogLevel.Severe:
                    messageService.AppendMessage(FullMessage, MessageLevel.Critical);
                    break;
                case LogLevel.Critical:
                    messageService.AppendMessage(FullMessage, MessageLevel.Critical);
                    break;
                case LogLevel.Error:
                    messageService.AppendMessage(FullMessage, MessageLevel.Error);
                    break;
                case LogLevel.Info:
                    messageService.AppendMessage(FullMessage, MessageLevel.Warning);
                    break;
                case LogLevel.Debug:
                    messageService.AppendMessage(FullMessage, MessageLevel.Info);
                    break;
                case LogLevel.Verbose:
                    messageService.AppendMessage(FullMessage, MessageLevel.Info);
                    break;
                case LogLevel.None:
                    break;
                default:
                    messageService.AppendMessage(FullMessage, MessageLevel.Warning);
                    break;
            }
            // This is reached for LogLevel.None too, so the counters are cleared even though
            // nothing was appended.
            ResetInstances();
        }

        /// <inheritdoc />
        public void PublishOnLog()
        {
            // Unlike the console path, LogLevel.None returns before ResetInstances, so the pending
            // count is kept.
            if (Instances == 0 || Urgency == LogLevel.None)
            {
                return;
            }

            Logger.Log(Urgency, FullMessage);
            ResetInstances();
        }

        /// <inheritdoc />
        public void ResetInstances()
        {
            Instances = 0;
            namedInstances.Clear();
        }

        #region Properties

        /// <inheritdoc />
        public string BaseMessage { get; set; }

        /// <inheritdoc />
        public string FullMessage
        {
            get
            {
                var instance = BaseMessage;
                // The count is added only for two or more instances. For example, with base "X"
                // and Instances 3, the result is the resource format applied to "X" and 3.
                if ((Style & MessageHelperStyle.Count) == MessageHelperStyle.Count
                   && Instances > 1)
                {
                    instance = string.Format(Resources.MessageHelper_InXInstances2, instance, Instances);
                }

                if ((Style & MessageHelperStyle.List) == MessageHelperStyle.List
                   && NamedInstances.Count > 0)
                {
                    // With Trunk and several names, only the first is shown: names a and b give
                    // "... (a, ... ).". Without Trunk, or with a single name, all names are
                    // joined: "(a, b)." or "(a).".
                    instance = (Style & MessageHelperStyle.Trunk) == MessageHelperStyle.Trunk && NamedInstances.Count > 1
                                   ? $"{instance} ({NamedInstances[0]}, ... )."
                                   : $"{instance} ({string.Join(", ", NamedInstances.ToArray())}).";
                }

                return instance;
            }
        }

        /// <inheritdoc />
        public int Instances { get; private set; }

        /// <inheritdoc />
        public ReadOnlyCollection<string> NamedInstances
        {
            get
            {
                // The wrapper is built over the live list on each read, so it reflects later adds
                // and clears.
                return new ReadOnlyCollection<string>(namedInstances);
            }
        }

        #endregion Properties
    }
}
