namespace BelneVel.BackupManagerService
{
   using System;

   /// <summary>
   /// <para>
   /// <see cref="ProgressInfo" /> Data type containing the information about backup/restore
   /// progress: the current backup/restore activity and the last occurred exception.
   /// </para>
   /// </summary>
   public class ProgressInfo
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="ProgressInfo" /> class.
      /// </summary>
      /// <param name="backupActivity">The current backup activity.</param>
      public ProgressInfo(BackupActivity backupActivity)
         : this(backupActivity, null)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ProgressInfo" /> class.
      /// </summary>
      /// <param name="backupActivity">The current backup activity.</param>
      /// <param name="exception">The last occured exception during backup/restore in progress</param>
      public ProgressInfo(BackupActivity backupActivity, Exception exception)
      {
         // Exception is null for non-error activities. Listeners reach this object through
         // ProgressChangedEventArgs.UserState.
         this.BackupActivity = backupActivity;
         this.Exception = exception;
      }

      /// <summary>
      /// Gets the current backup activity.
      /// </summary>
      /// <value>
      /// The current backup activity.
      /// </value>
      public BackupActivity BackupActivity { get; private set; }

      /// <summary>
      /// Gets the current exception comming from the last failed backup/restore activity
      /// </summary>
      /// <value>
      /// The current exception.
      /// </value>
      public Exception Exception { get; private set; }
   }
}
