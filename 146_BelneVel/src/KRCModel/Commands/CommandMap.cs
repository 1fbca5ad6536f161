/*
 * Keeps CommandItem objects in a Hashtable keyed by each item's Key, and dispatches a
 * CommandIdentifyer to the item whose key equals the identifyer's Key, passing on the identifyer's
 * Arguments.
 */
using System.Collections;

namespace BelneVel.KRCModel.Commands
{
    public class CommandMap
    {
 
		#region Variables

        protected Hashtable commands = new Hashtable();

		#endregion 

		#region methods

        public CommandMap()
        {
        }

        public CommandMap(params CommandItem[] cmds)
        {
            this.AddRange(cmds);
        }


        public void Add(CommandItem cmd)
        {
            // Hashtable.Add throws on a duplicate key or a null key, so each key can be registered
            // once.
            this.commands.Add(cmd.Key, cmd);
        }

        public void AddRange(CommandItem[] cmds)
        {
            for (int i = 0; i < cmds.GetLength(0); i++)
                this.Add(cmds[i]);
        }

        public void Clear()
        {
            this.commands.Clear();
        }

        public virtual bool Invoke(CommandIdentifyer cmdident)
        {
            // Keys must match by type as well as value: a boxed int 5 does not equal the boxed
            // short 5 that a ModulProcIdentifyer with ProcID 5 returns.
            CommandItem command = (CommandItem)commands[cmdident.Key];

            // An unknown key gives a null lookup, so the result is false rather than an exception.
            return command != null && command.Invoke(cmdident.Arguments);
        }

        public void Remove(CommandItem cmd)
        {
            this.commands.Remove(cmd.Key);
        }

		#endregion 
    }
}
