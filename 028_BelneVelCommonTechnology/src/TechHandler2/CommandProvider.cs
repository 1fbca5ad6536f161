/*
 * Exposes command lookup, registration and enumeration by forwarding each call to the
 * ICommandProviderTechHandler2 given to the constructor. All members are virtual, so a subclass
 * can override any of them.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Common.Technology.TechHandler2
{
    public class CommandProvider
    {
        private readonly ICommandProviderTechHandler2 implementation;

        public CommandProvider()
        {
        }

        public CommandProvider(ICommandProviderTechHandler2 commandProvider)
        {
            implementation = commandProvider;
        }

        /// <summary>
        /// Commands are looked up by id; what happens for an unknown id is decided by the
        /// implementation.
        /// </summary>
        public virtual Command this[string id]
        {
            get
            {
                return implementation[id];
            }
        }

        public virtual void AddCommand(string id, string resourceKey, Action<object[]> action)
        {
            implementation.AddCommand(id, resourceKey, action);
        }

        public virtual void AddCommandGroup(string id, string resourceKey, string menuName)
        {
            implementation.AddCommandGroup(id, resourceKey, menuName);
        }

        /// <summary>
        /// A public GetEnumerator is enough for foreach over a CommandProvider, even though the
        /// class does not implement IEnumerable.
        /// </summary>
        public virtual IEnumerator<Command> GetEnumerator()
        {
            return implementation.GetEnumerator();
        }

        public virtual bool IsCommandExisting(string id)
        {
            return implementation.IsCommandExisting(id);
        }
    }
}
