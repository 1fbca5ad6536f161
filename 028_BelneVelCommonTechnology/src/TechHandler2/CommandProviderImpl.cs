/*
 * Stores plain commands and command groups in one dictionary keyed by id. Callers look them up by
 * id, check that an id exists, or enumerate all of them.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using BelneVel.Common.Technology.TechHandler2.Commands;

    public class CommandProviderImpl : ICommandProviderTechHandler2, IEnumerable<Command>
    {
        private readonly Dictionary<string, Command> commands;

        internal CommandProviderImpl()
        {
            this.commands = new Dictionary<string, Command>();
        }

        /// <summary>
        /// Throws CommandNotFoundException rather than the dictionary's own exception when the id
        /// is unknown. Callers can use IsCommandExisting to check first.
        /// </summary>
        public Command this[string id]
        {
            get
            {
                if (!this.commands.ContainsKey(id))
                {
                    throw new CommandNotFoundException(id);
                }

                return this.commands[id];
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the id is already taken. Because commands and
        /// groups share one dictionary, each id can be registered only once across both kinds.
        /// </summary>
        public void AddCommand(string id, string resourceKey, Action<object[]> action)
        {
            this.commands.Add(id, new Command(id, resourceKey, action));
        }

        public void AddCommandGroup(string id, string resourceKey, string menuName)
        {      
            this.commands.Add(id, new CommandGroup(id, resourceKey, menuName));            
        }

        /// <summary>
        /// Yields the commands in the dictionary's enumeration order, which is not guaranteed to be
        /// the order they were added.
        /// </summary>
        public IEnumerator<Command> GetEnumerator()
        {
            foreach (Command cmd in this.commands.Values)
            {
                yield return cmd;
            }
        }

        public bool IsCommandExisting(string id)
        {
            return this.commands.ContainsKey(id);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
