/*
 * Adapts a command provider taken from the injection parameters to ICommandProvider. The inner
 * provider is looked up on first use rather than at construction, then cached in a field. The
 * indexer wraps each command it finds in a new TechHandlerCommand, while AddCommand forwards its
 * arguments unchanged.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.TechHandler2;
using System;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class CommandProviderWrapper : ICommandProvider
    {
        private readonly InjectionParameters injectionParameters;

        private CommandProvider internalCommandProvider;

        public CommandProviderWrapper(InjectionParameters injectionParameters)
        {
            this.injectionParameters = injectionParameters;
        }

        private CommandProvider InternalCommandProvider
        {
            get
            {
                // The ??= pattern fetches only once; if Get returns null the field stays null and
                // the next access looks it up again.
                return this.internalCommandProvider
                       ?? (this.internalCommandProvider =
                           this.injectionParameters.Get<CommandProvider>(InjectionData.Commands));
            }
        }

        public ITechHandlerCommand this[string id]
        {
            // Creates a new wrapper object on every read.
            get { return new TechHandlerCommand(InternalCommandProvider[id]); }
        }

        public void AddCommand(string commandName, string commandKey, Action<object[]> onExecute)
        {
            this.InternalCommandProvider.AddCommand(commandName, commandKey, onExecute);
        }
    }
}
