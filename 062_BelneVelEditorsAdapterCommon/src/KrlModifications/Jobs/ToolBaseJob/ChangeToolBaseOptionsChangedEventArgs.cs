using System;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ToolBaseJob {
   /// <summary>
   /// Tells that the tool, the base or the transform choice of an <see cref="IChangeToolBaseOptions"/> changed;
   /// the new choice is read from the options.
   /// </summary>
   public class ChangeToolBaseOptionsChangedEventArgs : EventArgs {
   }
}
