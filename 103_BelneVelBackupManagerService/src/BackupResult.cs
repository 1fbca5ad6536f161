namespace BelneVel.BackupManagerService
{
   using System.Collections.Generic;

   using BelneVel.Contracts.OptionPackage;

   /// <summary>
   /// <para>
   /// Data type specifying results of a project backup operation.
   /// </para>
   /// </summary>
   public class BackupResult
   {
      /// <summary>
      /// <para>
      /// Gets or sets the list of missing options. It's column naming is the same as in Controller's Options.xml
      /// </para>
      /// </summary>
      /// <value>
      /// The missing options.
      /// </value>
      public IEnumerable<FullOptionData> MissingOptions { get; set; }

      /// <summary>
      /// Gets the project path which was backed up, this goes together with a <see cref="BackupDirectory" />.
      /// </summary>
      public string ProjectPath { get; internal set; }

      /// <summary>
      /// <para>
      /// Gets or sets the data of the installed options which was backed up. It's column naming is the same as in Controller's Options.xml
      /// </para>
      /// </summary>
      /// <value>
      /// The option history.
      /// </value>
      public IEnumerable<FullOptionData> OptionHistory { get; set; }

      /// <summary>
      /// Gets the backup project path directory.
      /// </summary>
      public string BackupDirectory { get; internal set; }
   }
}
