/*
 * Holds an item's warning and error state as combinable bit flags.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications {
   using System;

   [Flags]
   public enum ModificationItemErrorState {
      None = 0,
      Warning = 1,
      Error = 2,
      /// <summary>
      /// Equals Warning | Error, so a test for either flag matches it.
      /// </summary>
      ErrorAndWarning = 3
   }
}
