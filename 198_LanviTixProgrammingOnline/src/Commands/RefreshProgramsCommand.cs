namespace LanviTix.Programming.Online.Commands
{
   #region using

   using System;
   using System.ComponentModel.Composition;
   using System.Windows;

   using Syritia.Components;

   using Landalia.Logging;
   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Online;
   using LanviTix.Programming.Online.Icons;
   using LanviTix.Programming.Online.Properties;

   using TelveVo.Create3D;

   using TelveVo.UX.Shared;

   #endregion

   /// <summary>
   /// Represents the command to refresh the program managers.
   /// </summary>
   [Export(typeof(IActionItem))]
   [PartCreationPolicy(CreationPolicy.Shared)]
   public sealed class RefreshProgramsCommand : ActionItem, IDisposable
   {
      #region [rgn] fields

      /// <summary>
      /// The application is kept only to subscribe to LayoutClosing and to own the busy dialog.
      /// </summary>
      private readonly IApplication application;

      private readonly IProgrammingEnvironment programmingEnvironment;

      private bool disposed;

      private IOnlineConnectionHandler onlineConnectionHandler;

      /// <summary>
      /// The cancellation source of the running refresh.
      /// </summary>
      private System.Threading.CancellationTokenSource refreshCancellationTokenSource;

      #endregion [rgn] fields

      #region [rgn] object RefreshProgramsCommand(...)

      /// <summary>
      /// Initializes a new instance of the <see cref="RefreshProgramsCommand" /> class.
      /// </summary>
      /// <param name="application">The application.</param>
      /// <param name="programmingEnvironment">The programming environment.</param>
      [ImportingConstructor]
      public RefreshProgramsCommand(IApplication application, IProgrammingEnvironment programmingEnvironment)
         : base(
            OnlineCommands.RefreshProgramsCommandIdentifier,
            Resources.RefreshProgramsCommand,
            IconNames.RefreshProgramsIcon)
      {
         this.application = application ?? throw new ArgumentNullException(nameof(application));
         this.programmingEnvironment = programmingEnvironment ?? throw new ArgumentNullException(nameof(programmingEnvironment));

         // When the layout closes, any running refresh is cancelled.
         this.application.LayoutClosing += OnLayoutClosing;
         // The connection handler starts out null and is only picked up when the active connection
         // changes. Until then the command cannot execute.
         this.programmingEnvironment.ActiveOnlineConnectionChanged += OnOnlineConnectionChanged;

         ToolTipHeader = Resources.RefreshProgramsCommand;
         ToolTipContent = Resources.InnerRefreshProgramsCommand; 
         ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
         ToolTipFooterSeparatorVisibility = Visibility.Collapsed;

         this.canExecute = CanExecuteCommand;
         this.executeAction = RefreshFiles;
      }

      #endregion [rgn] object RefreshProgramsCommand(...)

      #region [rgn] void Dispose(void)

      /// <summary>
      /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged
      /// resources.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
      }

      #endregion [rgn] void Dispose(void)

      #region [rgn] bool CanExecuteCommand(void)

      /// <summary>
      /// Determines whether this instance can execute the command.
      /// </summary>
      /// <returns><c>true</c> if this instance [can execute command]; otherwise, <c>false</c>.</returns>
      private bool CanExecuteCommand()
      {
         // The command needs both an established session and online-teaching mode. A null handler
         // or null connection makes the comparison false.
         return onlineConnectionHandler?.State >= OnlineConnectionState.SessionConnectionEstablished
            && programmingEnvironment.ActiveOnlineConnection?.ConnectionMode == OnlineConnectionMode.OnlineTeaching;
      }
      #endregion [rgn] bool CanExecuteCommand(void)

      #region [rgn] void Dispose(bool)

      /// <summary>
      /// Releases unmanaged and - optionally - managed resources.
      /// </summary>
      /// <param name="disposing">
      /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
      /// resources.
      /// </param>
      private void Dispose(bool disposing)
      {
         // The disposed flag is set even when disposing is false, so later calls do nothing.
         if (!disposed)
         {
            if (disposing)
            {
               // The StateChanged subscription on onlineConnectionHandler is not removed here.
               this.application.LayoutClosing -= OnLayoutClosing;
               this.programmingEnvironment.ActiveOnlineConnectionChanged -= OnOnlineConnectionChanged;
               this.refreshCancellationTokenSource?.Dispose();
            }
         }

         disposed = true;
      }

      #endregion [rgn] void Dispose(bool)

      #region [rgn] void OnConnectionStateChanged(...)

      /// <summary>
      /// Called when the connection state changes.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void OnConnectionStateChanged(object sender, EventArgs eventArgs)
      {
         EvaluateCanExecute();
      }

      #endregion [rgn] void OnConnectionStateChanged(...)

      #region [rgn] void OnLayoutClosing(...)

      /// <summary>
      /// Called when the Layout gets closing.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="TelveVo.Create3D.LayoutClosingEventArgs"/> instance containing the event data.</param>
      private void OnLayoutClosing(object sender, TelveVo.Create3D.LayoutClosingEventArgs e)
      {
         // Cancelling here stops a refresh that is still running when the layout closes. The
         // handler then unsubscribes itself so it runs only once.
         this.refreshCancellationTokenSource?.Cancel();
         this.application.LayoutClosing -= OnLayoutClosing;
      }

      #endregion [rgn] void OnLayoutClosing(...)


      /// <summary>
      /// Called whenever the active online connection changed.
      /// </summary>
      /// <param name="sender">The programming environment.</param>
      /// <param name="args">The event args.</param>
      private void OnOnlineConnectionChanged(object sender, EventArgs args)
      {
         // The old handler is detached first, so state events from a connection that is no longer
         // active do not re-evaluate the command.
         if (onlineConnectionHandler != null)
         {
            onlineConnectionHandler.StateChanged -= OnConnectionStateChanged;
         }


         onlineConnectionHandler = programmingEnvironment.ActiveOnlineConnection;

         // Re-evaluation happens before the null check, so losing the connection disables the
         // command.
         EvaluateCanExecute();

         if (onlineConnectionHandler == null)
         {
            return;
         }

         onlineConnectionHandler.StateChanged += OnConnectionStateChanged;
      }

      #region [rgn] void RefreshFiles(void)

      /// <summary>
      /// Refreshes the files in the program manager via their Fingerprint.
      /// </summary>
      private void RefreshFiles()
      {
         // The busy dialog shows a cancel button and blocks while the task runs.
         using (var dialog = new BusyScope(true, Resources.RefreshProgramsCommand, application, showCancel:true))
         {
            dialog.ShowDialog(new System.Threading.Tasks.Task(() =>
            {
               dialog.UpdateProgress(Resources.RefreshProgramsCommand, 5);

               // Only an online directory supports refresh. For any other root type, nothing is
               // refreshed.
               if (onlineConnectionHandler.GetKrlFileSystem().Root is IOnlineKrlDirectory krlDirectory)
               {
                  refreshCancellationTokenSource?.Dispose();
                  refreshCancellationTokenSource = new System.Threading.CancellationTokenSource();
                  // RefreshAsync is not awaited, so the dialog can close while the refresh is
                  // still running.
                  krlDirectory.RefreshAsync(refreshCancellationTokenSource.Token);
               }
            }));
         }
      }

      #endregion [rgn] void RefreshFiles(void)
   }
}
