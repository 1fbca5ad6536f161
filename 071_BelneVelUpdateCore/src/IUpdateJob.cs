/*
 * Contract for one update or provisioning job, built from an InstructionSet and split into
 * Actions, each with its own state and progress. Callers drive it with Execute, Suspend,
 * RequestCancel and RequestForcedStart, and observe it through state flags, change events and
 * messages. CloseDate is nullable, so a job still open has no close date. Packages can be pushed
 * into the job either as one stream or through a multi-part upload session.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Update.Core.Messages;
using BelneVel.Update.Core.ResultFiles;

namespace BelneVel.Update.Core
{
    public interface IUpdateJob
    {
        event EventHandler<UpdateJobActionEventArgs> ActionStateChanged;
        event EventHandler<UpdateJobActionEventArgs> ActionDownloadProgressChanged;
        event EventHandler<UpdateJobActionEventArgs> ActionExecutingProgressChanged;

        event EventHandler CancellationRequested;
        event EventHandler ForcedStartRequested;
        event EventHandler IsActiveChanged;
        event EventHandler IsExecutingChanged;
        event EventHandler<UpdateMessageEventArgs> MessageAdded;
        event EventHandler StateChanged;

        IReadOnlyList<IUpdateJobAction> Actions { get; }

        DateTime? CloseDate { get; }

        DateTime CreationDate { get; }

        [NotNull]
        string Id { get; }

        [NotNull]
        IUpdateInstructionSet InstructionSet { get; }

        bool IsActive { get; }

        bool IsCancellationRequested { get; }

        bool IsExecuting { get; }

        bool IsForcedStartRequested { get; }
        UpdateJobType UpdateType { get; }

        UpdateJobState State { get; }

        void Execute();

        IList<IUpdateMessage> GetMessages(CultureInfo culture);

        IResultFile GetResultFile(string name, string actionId);

        IList<IResultFile> GetResultFiles();

        void RequestCancel();

        void RequestForcedStart();

        void Suspend();

        /// <summary>
        /// packageSize is nullable, so a session can be opened without knowing the final size; the
        /// parts then go through the returned session.
        /// </summary>
        IPackageUploadSession StartPackageUploadSession(string packageName,
                                                                string packageVersion,
                                                                string packageType,
                                                                string packageFormat,
                                                                long? packageSize);

        /// <summary>
        /// Looks an open session up by the Id it reported, so parts can be sent across separate
        /// calls.
        /// </summary>
        IPackageUploadSession GetPackageUploadSession(string uploadSessionId);

        void UploadPackage(string packageName, string packageVersion, string packageType, string packageFormat, Stream packageStream);
    }
}
