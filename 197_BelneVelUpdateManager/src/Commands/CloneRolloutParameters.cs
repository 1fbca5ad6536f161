/*
 * Carries the name of the rollout to clone and an optional password; a null name throws, and
 * Password stays null when the one-argument constructor is used.
 */
namespace BelneVel.UpdateManager.Commands
{
    using System;
    using JetBrains.Annotations;

    public class CloneRolloutParameters
    {
        public CloneRolloutParameters([NotNull] string name, string password)
            : this(name)
        {
            this.Password = password;
        }

        public CloneRolloutParameters([NotNull] string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            this.Name = name;
        }

        public string Name { get; }

        public string Password { get; }
    }
}
