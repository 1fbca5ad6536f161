using System;
using Syritia.Components;

namespace BelneVel.Common.Technology.TechHandler2.Commands
{
    /// <summary>
    /// Command executing any provided command by its name and parameters.
    /// </summary>
    class TechhandlerCommandForwarderCommand : Syritia.Components.Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TechhandlerCommandForwarderCommand"/> class.
        /// </summary>
        public TechhandlerCommandForwarderCommand()
        {
            this.OriginalName = "BelneVel.Techhandler.CommandForwarderCommand";
        }

        /// <summary>
        /// Gets or sets the command provider.
        /// </summary>
        /// <value>The command provider.</value>
        public CommandProvider CommandProvider { get; set; }

        /// <summary>
        /// parameters[0] must be the command name as a string; further parameters are not used.
        /// CommandProvider must be set before execution. An unknown name raises ArgumentException.
        /// </summary>
        protected override void OnExecute(object context, params object[] parameters)
        {
            string name = ((string)parameters[0]);
            if (!this.CommandProvider.IsCommandExisting(name))
            {
                throw new ArgumentException("The command name given as first parameter (" + name + ") was not found in the command provider.");
            }

            this.CommandProvider[name].Execute();
        }
    }
}
