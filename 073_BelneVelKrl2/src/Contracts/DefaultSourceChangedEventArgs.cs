using System;
using BelneVel.Krl2.Annotations;


namespace BelneVel.Krl2.Contracts
{
   /// <summary>
   ///    Default event arguments for source changed events.
   /// </summary>
   public class DefaultSourceChangedEventArgs : EventArgs
   {
      public DefaultSourceChangedEventArgs([NotNull] string filePath)
      {
         // Rejecting null here means handlers never see a null FilePath.
         this.FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
      }


      /// <summary>
      ///    Gets the file path to the source file.
      /// </summary>
      /// <value>
      ///    The file path.
      /// </value>
      public string FilePath { get; }
   }
}
