/*
 * Treats a set of commands as one command. It reports Active when any non-null inner command
 * reports the Active flag. Executing it runs every inner command that is active at that moment.
 * The sequence is kept as given and enumerated again on each call, so a lazily built sequence is
 * re-evaluated every time.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.Assistants
{
   using System;
   using System.Collections.Generic;

   using Syritia.Components;

   public class CombinedCommand : Command
   {
      private readonly IEnumerable<Command> commands;

      public CombinedCommand(string originalName, IEnumerable<Command> commands)
      {
         if (commands == null)
         {
            throw new ArgumentNullException(nameof(commands));
         }

         this.commands = commands;
         this.OriginalName = originalName;
      }

      public override CommandStates GetCommandState(object context, params object[] parameters)
      {
         foreach (Command command in this.commands)
         {
            // The Active bit is masked out, so other state flags an inner command sets alongside
            // it do not affect the result; the loop stops at the first active command.
            if (command != null && (command.GetCommandState(context, parameters) & CommandStates.Active) == CommandStates.Active)
            {
               return CommandStates.Active;
            }
         }

         return CommandStates.None;
      }

      protected override void OnExecute(object context, params object[] parameters)
      {
         foreach (Command command in this.commands)
         {
            // State is queried again for each command just before it runs, so a command that an
            // earlier one in the sequence deactivated is skipped.
            if (command != null && (command.GetCommandState(context, parameters) & CommandStates.Active) == CommandStates.Active)
            {
               command.Execute(context, parameters);
            }
         }
      }
   }
}
