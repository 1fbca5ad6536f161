namespace BelneVel.BackupManagerService
{
   using System.Collections.Generic;

   using BelneVel.Contracts;
   using BelneVel.Contracts.OptionPackage;

   /// <summary>
   /// <para>
   /// Result of a project restore operation.
   /// </para>
   /// </summary>
   public class RestoreResult
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="RestoreResult"/> class.
      /// </summary>
      public RestoreResult()
      {
         // The list starts empty rather than null, so callers can enumerate it without checking,
         // even after a restore that finds no missing options.
         this.MissingOptions =  new List<FullOptionData>();
      }

      /// <summary>
      /// <para>
      /// Gets the list of missing options. It's column naming is the same as in Controller's Options.xml
      /// </para>
      /// </summary>
      /// <value>
      /// The missing options.
      /// </value>
      public IList<FullOptionData> MissingOptions { get; internal set; }

      /// <summary>
      /// <para>
      /// Gets the restored project data. It's is without device specific data like IP and Name.
      /// </para>
      /// </summary>
      /// <value>
      /// The restored project data.
      /// </value>
      public ProjectInfo Project { get; internal set; }
   }
}
