/*
 * Offers a single menu entry whose visibility is decided when the entry list is read. The
 * constructor wraps the given execute and state delegates once into an inner command entry.
 * SubCommandInfos returns either no entries or just that inner entry, depending on what the
 * visibility delegate returns at that moment. Running the outer command itself does nothing; the
 * action runs only through the inner entry.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.Assistants
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Drawing;

   using Syritia.Components;
   using Syritia.UIFramework;

   public class HideableCommand : CollectionCommand
   {
      /// <summary>
      /// Called on every read of SubCommandInfos, so visibility follows the current state without
      /// rebuilding anything.
      /// </summary>
      private readonly Func<bool> isVisible;

      private readonly CommandInfo innerCommandInfo;

      public HideableCommand(
         string originalName,
         string displayName,
         string toolTip,
         Icon icon,
         Action execute,
         Func<bool> isVisible,
         Func<CommandStates> getCommandState)
      {
         if (execute == null)
         {
            throw new ArgumentNullException(nameof(execute));
         }

         if (isVisible == null)
         {
            throw new ArgumentNullException(nameof(isVisible));
         }

         if (getCommandState == null)
         {
            throw new ArgumentNullException(nameof(getCommandState));
         }

         this.isVisible = isVisible;
         this.OriginalName = originalName;
         // Built once, here; its names prefix the outer original name with
         // "InnerHideableCommandOf". State queries and execution are forwarded to the delegates
         // given to the constructor.
         this.innerCommandInfo = new CommandInfo
         {
            OriginalName = "InnerHideableCommandOf" + originalName,
            SystemName = "InnerHideableCommandOf" + originalName,
            DisplayName = displayName,
            ToolTipText = toolTip,
            Icon = icon,
            Command = new GlobalSyritiaCommand(
               "InnerHideableCommandOf" + originalName,
               () =>
               {
                  execute();
               },
               () => getCommandState()), 
         };
      }

      public override IList SubCommandInfos
      {
         get
         {
            if (!this.isVisible())
            {
               // A fresh empty array is returned on each read while the command is hidden.
               return new CommandInfo[0];
            }

            return new List<CommandInfo>(1)
                      {
                         this.innerCommandInfo 
                      };
         }
      }

      /// <summary>
      /// Intentionally empty; the user's action is reached through the inner entry in
      /// SubCommandInfos.
      /// </summary>
      protected override void OnExecute(object context, params object[] parameters)
      {
      }
   }
}
