/*
 * Describes a requested change to an update job named by Id, built only through the static Request
 * factories, since the setters are private. Each factory sets exactly one of the three nullable
 * flags and leaves the others null, so a consumer can tell a flag that was never requested (null)
 * from one set on purpose.
 */
#region Using Directives

using System;

#endregion

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Model
{
    public class PatchUpdateJob
    {
        public PatchUpdateJob(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(id));
            }

            Id = id;
        }

        public bool? Cancel
        {
            get; private set;
        }

        public bool? Execute
        {
            get; private set;
        }

        public bool? ForceStart
        {
            get; private set;
        }

        public string Id
        {
            get;
        }


        public static PatchUpdateJob RequestCancel(string id)
        {
            return new PatchUpdateJob(id) { Cancel = true };
        }

        public static PatchUpdateJob RequestExecute(string id)
        {
            return new PatchUpdateJob(id) { Execute = true };
        }

        public static PatchUpdateJob RequestForcedStart(string id)
        {
            return new PatchUpdateJob(id) { ForceStart = true };
        }

        public static PatchUpdateJob RequestSuspend(string id)
        {
            // Suspend is expressed as Execute = false, not as its own flag, so Execute being null
            // means neither execute nor suspend was asked for.
            return new PatchUpdateJob(id) { Execute = false };
        }
    }
}
