using Landalia.WorkVisual.Scripting;
using BelneVel.Atoms.Kinematic;

namespace Landalia.WorkVisual.ScriptingComponent.Extensions
{
   /// <summary>
   /// Copies X, Y, Z, A, B and C in the same order in both directions, so a round trip keeps all
   /// six values.
   /// </summary>
   public static class ScriptingFrameExtensions
   {
      /// <summary>
      /// Converts the specified <see cref="ScriptingFrame"/> to a <see cref="Frame"/>.
      /// </summary>
      /// <param name="scriptingFrame">The scripting frame.</param>
      public static Frame ToFrame(this ScriptingFrame scriptingFrame)
      {
         return new Frame(scriptingFrame.X, scriptingFrame.Y, scriptingFrame.Z, scriptingFrame.A, scriptingFrame.B, scriptingFrame.C);
      }

      /// <summary>
      /// Converts the specified <see cref="Frame"/> to a <see cref="ScriptingFrame"/>.
      /// </summary>
      /// <param name="frame">The frame.</param>
      public static ScriptingFrame ToScriptingFrame(this Frame frame)
      {
         return new ScriptingFrame(frame.X, frame.Y, frame.Z, frame.A, frame.B, frame.C);
      }
   }
}
