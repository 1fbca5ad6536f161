/*
 * Holds a command's id and resource key together with the delegate that runs it. Only code in this
 * assembly can create or execute one, and Execute hands its arguments straight to that delegate.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    using System;

    using BelneVel.Common.ResourceAccess;

    public class Command
    {
        private readonly Action<object[]> action;

        internal Command(string id, string resourceKey, Action<object[]> action)
        {
            this.action = action;

            this.Id = id;
            this.ResourceKey = resourceKey;
        }

        public string Id { get; internal set; }

        public string ResourceKey { get; internal set; }

        internal void Execute(params object[] args)
        {
            this.action(args);
        }
    }
}
