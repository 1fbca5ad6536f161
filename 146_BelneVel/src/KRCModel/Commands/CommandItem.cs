/*
 * Pairs a lookup key with a handler delegate, and Invoke runs that handler with an argument array
 * and reports whether a handler was there to run.
 */
namespace BelneVel.KRCModel.Commands
{
    public class CommandItem
    {
 
		#region Variables

        public readonly object Key;

        public readonly CommandDelegate Command;

		#endregion 

		#region methods

        public CommandItem(object key, CommandDelegate commandHandler)
        {
            this.Key = key;
            this.Command = commandHandler;
        }

        /// <summary>
        /// Returns false without doing anything when the handler is null, and true after the
        /// handler returns; exceptions from the handler pass through to the caller.
        /// </summary>
        public bool Invoke(object[] arguments)
        {
            if (this.Command != null)
            {
                this.Command(arguments);
                return true;
            }

            return false;
        }

        public delegate void CommandDelegate(object[] arguments);

		#endregion 
    }
}
