/*
 * Extension helpers for update jobs, instructions and provisioning packages. Job helpers read
 * IUpdateJob.State, compare it by the enum's order, and treat Failed, Succeeded and Cancelled as
 * one finished group. Both the blocking waits and the one-shot callbacks subscribe to
 * StateChanged, then check the state again so a change that happens in between is not missed, and
 * unsubscribe when done. The conversion helpers map an instruction or instruction set to a
 * provisioning package or set and back. Attribute dictionaries are copied, so a result never
 * shares them with its source.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BelneVel.Update.Core.Packages;

namespace BelneVel.Update.Core
{
    public static class Extensions
    {
        /// <summary>
        /// Returns null instead of throwing when the stream cannot report its length, for example a
        /// non-seekable stream whose Length throws NotSupportedException. Any other exception from
        /// Length is swallowed the same way.
        /// </summary>
        public static long? GetLength(this Stream stream)
        {
            try
            {
                return stream.Length;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool HasFinished(this IUpdateJob job)
        {
            return job.State.IsCompletedState();
        }

        /// <summary>
        /// True when the job's state lies strictly beyond expectedState in the enum order, or when
        /// the job has finished and expectedState is itself a finished state. The second rule makes
        /// the finished states interchangeable: a job that ended Failed counts as having passed
        /// Succeeded, even if Succeeded orders after Failed.
        /// </summary>
        public static bool HasPassedState(this IUpdateJob job, UpdateJobState expectedState)
        {
            if (job.State > expectedState) return true;
            if (job.HasFinished() && expectedState.IsCompletedState()) return true;
            return false;
        }

        /// <summary>
        /// Same as HasPassedState, but also true when the job is exactly in expectedState; the
        /// finished states are again interchangeable.
        /// </summary>
        public static bool HasReachedState(this IUpdateJob job, UpdateJobState expectedState)
        {
            if (job.State >= expectedState) return true;
            if (job.HasFinished() && expectedState.IsCompletedState()) return true;
            return false;
        }

        /// <summary>
        /// These three are the terminal states; every other state is treated as still running.
        /// </summary>
        private static bool IsCompletedState(this UpdateJobState state)
        {
            return state == UpdateJobState.Failed || state == UpdateJobState.Succeeded ||
                   state == UpdateJobState.Cancelled;
        }

        /// <summary>
        /// Because any finished state satisfies a finished expectation, this also runs the action
        /// when the job fails or is cancelled. If the job has already finished, the action runs
        /// synchronously on the calling thread before this returns.
        /// </summary>
        public static void OnCompleted(this IUpdateJob updateJob, Action action)
        {
            var passedActionExecuter = new JobStatePassedActionExecuter(updateJob, UpdateJobState.Succeeded, action);
            passedActionExecuter.StartObserve();
        }

        /// <summary>
        /// Downloading is not a finished state, so this fires only once State compares greater than
        /// Downloading in the enum order.
        /// </summary>
        public static void OnDownloadCompleted(this IUpdateJob updateJob, Action action)
        {
            var passedActionExecuter = new JobStatePassedActionExecuter(updateJob, UpdateJobState.Downloading, action);
            passedActionExecuter.StartObserve();
        }

        /// <summary>
        /// Shows the condition in parentheses when one is set: name "Core" with condition "x64"
        /// gives "Core (x64)". A null instruction gives null.
        /// </summary>
        public static string ToDisplayString(this IUpdateInstruction instruction)
        {
            if (instruction == null) return null;
            if (string.IsNullOrEmpty(instruction.Condition)) return instruction.PackageName;
            return $"{instruction.PackageName} ({instruction.Condition})";
        }

        public static string ToDisplayString(this IPackageIdentifier packageIdentifier)
        {
            return packageIdentifier != null ? $"{packageIdentifier.Name} ({packageIdentifier.Version})" : null;
        }

        /// <summary>
        /// The ToEditable overloads wrap their input in a new editable object and throw on null,
        /// unlike the display helpers, which return null.
        /// </summary>
        public static EditableUpdateInstructionSet ToEditable(this IUpdateInstructionSet instructionSet)
        {
            if (instructionSet == null) throw new ArgumentNullException(nameof(instructionSet));
            return new EditableUpdateInstructionSet(instructionSet);
        }

        public static EditableUpdatePackage ToEditable(this IUpdatePackage package)
        {
            if (package == null) throw new ArgumentNullException(nameof(package));
            return new EditableUpdatePackage(package);
        }

        public static EditableUpdateInstruction ToEditable(this IUpdateInstruction instruction)
        {
            if (instruction == null) throw new ArgumentNullException(nameof(instruction));
            return new EditableUpdateInstruction(instruction);
        }

        /// <summary>
        /// Takes the name and type from the instruction and the version and format from its
        /// attached Package; returns null when no Package is attached.
        /// </summary>
        public static IPackage ToPackage(this IUpdateInstruction instruction)
        {
            if (instruction.Package == null) return null;
            return new Package(instruction.PackageName, instruction.Package.Version, instruction.PackageType,
                instruction.Package.PackageFormat);
        }

        public static IPackageIdentifier ToPackageIdentifier(this IUpdateInstruction instruction)
        {
            if (instruction.Package == null) return null;
            return new PackageIdentifier(instruction.PackageName, instruction.Package.Version, instruction.PackageType);
        }

        /// <summary>
        /// Only instructions that install an attached Package yield a result. Null instructions,
        /// other actions and missing packages give null, which ToProvisioningPackageSet relies on
        /// to drop them.
        /// </summary>
        public static IProvisioningPackage ToProvisioningPackage(this IUpdateInstruction instruction)
        {
            if (instruction == null || instruction.DesiredAction != InstallationAction.Install || instruction.Package == null) return null;
            return new ProvisioningPackage(instruction.PackageName, instruction.Package.Version,
                instruction.PackageType, instruction.Package.DownloadUrl, instruction.Package.ChecksumType,
                instruction.Package.Checksum);
        }

        /// <summary>
        /// Non-install instructions are filtered out, so the result can hold fewer packages than
        /// the set has instructions.
        /// </summary>
        public static IProvisioningPackageSet ToProvisioningPackageSet(this IUpdateInstructionSet set)
        {
            return new ProvisioningPackageSet(
                set.Instructions.Select(i => i.ToProvisioningPackage()).Where(p => p != null).ToArray(),
                CloneAttributes(set.Attributes));
        }

        /// <summary>
        /// Creates an installed instruction from the package's name, type, version, URL and
        /// checksum; arguments with no counterpart in a provisioning package are passed as null.
        /// </summary>
        public static IUpdateInstruction ToUpdateInstruction(this IProvisioningPackage provisioningPackage)
        {
            if (provisioningPackage == null) return null;
            return UpdateInstruction.CreateInstalledInstruction(provisioningPackage.PackageName,
                provisioningPackage.PackageType, null,
                new UpdatePackage(provisioningPackage.PackageVersion, provisioningPackage.DownloadUrl, null,
                    provisioningPackage.ChecksumType, provisioningPackage.Checksum));
        }

        /// <summary>
        /// Converts every package one to one, so unlike the reverse direction no entry is dropped.
        /// </summary>
        public static IUpdateInstructionSet ToUpdateInstructionSet(this IProvisioningPackageSet set)
        {
            if (set == null) return null;
            return new UpdateInstructionSet(set.Packages.Select(p => p.ToUpdateInstruction()).ToList(),
                CloneAttributes(set.Attributes));
        }

        /// <summary>
        /// Makes a shallow copy: a new dictionary with the same keys and values, so later edits to
        /// either side don't affect the other. Null stays null.
        /// </summary>
        private static System.Collections.Generic.IDictionary<string, string> CloneAttributes(
            System.Collections.Generic.IDictionary<string, string> attributes)
        {
            if (attributes == null) return null;
            var clone = new System.Collections.Generic.Dictionary<string, string>(attributes.Count);
            foreach (var attribute in attributes) clone.Add(attribute.Key, attribute.Value);
            return clone;
        }

        public static void Wait(this IUpdateJob job)
        {
            // A timeout of -1 means wait without limit, as WaitHandle.WaitAny treats it.
            job.Wait(CancellationToken.None, -1);
        }

        public static void Wait(this IUpdateJob job, CancellationToken cancellationToken, int timeoutInMilliseconds)
        {
            // Because HasReachedState treats finished states as interchangeable, waiting for
            // Cancelled returns once the job has finished in any way, or has reached a state
            // ordered at or after Cancelled.
            job.WaitForState(UpdateJobState.Cancelled, cancellationToken, timeoutInMilliseconds);
        }

        public static void Wait(this IUpdateJob job, CancellationToken cancellationToken)
        {
            job.Wait(cancellationToken, -1);
        }

        public static void Wait(this IUpdateJob job, int timeoutInMilliseconds)
        {
            job.Wait(CancellationToken.None, timeoutInMilliseconds);
        }

        public static void WaitForState(this IUpdateJob job, UpdateJobState expectedState,
            CancellationToken cancellationToken)
        {
            job.WaitForState(expectedState, cancellationToken, -1);
        }

        public static void WaitForState(this IUpdateJob job, UpdateJobState expectedState,
            CancellationToken cancellationToken, int timeoutInMilliseconds)
        {
            // Fast path: no event or handle is created if the state has already been reached.
            if (job.HasReachedState(expectedState)) return;
            var finishedResetEvent = new ManualResetEvent(false);
            var waits = new WaitHandle[] {finishedResetEvent, cancellationToken.WaitHandle};
            var finishedResetEventLock = new object();

            // Runs on whichever thread raises StateChanged and signals only when the sender is a
            // job that has reached the state. The lock and the null-conditional call keep it from
            // setting the event after the finally block has disposed it.
            void HandleStateChanged(object s, EventArgs e)
            {
                if (!(s is IUpdateJob j) || !j.HasReachedState(expectedState)) return;

                lock (finishedResetEventLock)
                {
                    finishedResetEvent?.Set();
                }
            }

            try
            {
                // Subscribe first, then check again. Without the second check, a state change
                // between the fast-path check and the subscription would never be seen, and the
                // wait would block until timeout or cancellation.
                job.StateChanged += HandleStateChanged;

                if (job.HasReachedState(expectedState)) return;

                // Index 0 is the reset event (state reached) and index 1 is the token's wait
                // handle; WaitTimeout is returned when the timeout elapses first.
                var result = WaitHandle.WaitAny(waits, timeoutInMilliseconds);
                if (result == 0) return;
                // Throws OperationCanceledException when the token's handle woke the wait;
                // otherwise it does nothing, leaving only the timeout case.
                cancellationToken.ThrowIfCancellationRequested();
                if (result == WaitHandle.WaitTimeout)
                {
                    throw new TimeoutException(
                        $"The job {job.Id} did not reach the expected state {expectedState} in the specified timeout of {timeoutInMilliseconds} ms.");
                }
            }
            finally
            {
                // Unsubscribing first stops further callbacks; a handler that is already running
                // is covered by the lock below.
                job.StateChanged -= HandleStateChanged;

                lock (finishedResetEventLock)
                {
                    // Disposed and set to null under the same lock the handler takes, so a late
                    // handler sees null and skips Set.
                    finishedResetEvent.Dispose();
                    finishedResetEvent = null;
                }
            }
        }

        public static void WaitForState(this IUpdateJob job, UpdateJobState expectedState)
        {
            job.WaitForState(expectedState, CancellationToken.None, -1);
        }

        public static void WaitForState(this IUpdateJob job, UpdateJobState expectedState, int timeoutInMilliseconds)
        {
            job.WaitForState(expectedState, CancellationToken.None, timeoutInMilliseconds);
        }

        /// <summary>
        /// Runs an action at most once, after a job has passed a given state, and then stops
        /// listening. Once StartObserve returns, the job's StateChanged subscription is what keeps
        /// the instance reachable.
        /// </summary>
        private sealed class JobStatePassedActionExecuter
        {
            private readonly Action action;
            private readonly object callLock;

            private readonly UpdateJobState state;
            private readonly IUpdateJob updateJob;
            private bool actionCalled;

            public JobStatePassedActionExecuter(IUpdateJob updateJob, UpdateJobState state, Action action)
            {
                this.updateJob = updateJob;
                this.state = state;
                this.action = action;
                this.actionCalled = false;
                this.callLock = false;
            }

            public void StartObserve()
            {
                // Subscribe before checking so a state change between the two cannot be missed; if
                // the state is already passed, the action runs right away.
                updateJob.StateChanged += OnStateChanged;
                CheckForState();
            }

            /// <summary>
            /// The flag is checked twice: the first test avoids the lock, and the second, under the
            /// lock, lets only one of several concurrent callbacks go on. The action runs outside
            /// the lock after unsubscribing, so an exception from it leaves no subscription behind.
            /// </summary>
            private void CallActionAndDispose()
            {
                if (this.actionCalled) return;
                lock (callLock)
                {
                    if (this.actionCalled) return;
                    this.actionCalled = true;
                }

                updateJob.StateChanged -= OnStateChanged;
                action();
            }

            private void CheckForState()
            {
                if (updateJob.HasPassedState(state))
                {
                    CallActionAndDispose();
                }
            }

            private void OnStateChanged(object sender, EventArgs e)
            {
                CheckForState();
            }
        }
    }
}
