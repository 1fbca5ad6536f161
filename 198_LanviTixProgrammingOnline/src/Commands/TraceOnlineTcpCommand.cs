namespace LanviTix.Programming.Online.Commands
{
   #region using

   using System;
   using System.ComponentModel.Composition;
   using System.Windows;

   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Execution;
   using LanviTix.ProgrammingCore.Online;
   using LanviTix.Programming.Online.Properties;

   using TelveVo.Create3D;

   using TelveVo.UX.Shared;

   #endregion

   /// <summary>
   /// This is a checkbox toolbar item. Its checked state mirrors a hidden boolean property on the
   /// active component's executor.
   /// </summary>
   public class TraceOnlineTcpCommand : ActionItem, IDisposable
   {
      #region [rgn] fields

      /// <summary>
      /// Name of the executor property that enables tracing.
      /// </summary>
      public static readonly string PropertyName = "TraceOnlineTcp";

      private readonly IProgrammingEnvironment programmingEnvironment;

      private bool disposed;

      private bool isChecked;

      private IOnlineConnectionHandler onlineConnectionHandler;

      #endregion

      #region [rgn] object TraceOnlineTcpCommand(controller)

      /// <summary>
      /// Initializes a new instance of the <see cref="TraceOnlineTcpCommand"/> class.
      /// </summary>
      /// <param name="programmingEnvironment">The programming environment.</param>
      [ImportingConstructor]
      public TraceOnlineTcpCommand(
         IProgrammingEnvironment programmingEnvironment)
         : base(
                nameof(TraceOnlineTcpCommand),
                Resources.TraceTcp,
                null,
                null,
                "CheckBoxTool"
            )
      {
         // The connection handler is only set on ActiveOnlineConnectionChanged, so the command
         // stays disabled until that event fires.
         this.programmingEnvironment = programmingEnvironment ?? throw new ArgumentNullException(nameof(programmingEnvironment));
         this.programmingEnvironment.ActiveOnlineConnectionChanged += OnOnlineConnectionChanged;

         canExecute = CanExecuteCommand;
         executeAction = ExecuteCommand;

         ToolTipVisibility = Visibility.Visible;
         ToolTipHeader = Resources.TraceTcp;
         ToolTipContent = Resources.TraceTcpTooltip;
         ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
         ToolTipFooterSeparatorVisibility = Visibility.Collapsed;

         // The item is shown only in the "Teach" context.
         ContextFilter = "Teach";
      }

      #endregion

      /// <summary>
      /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged
      /// resources.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Gets or sets a value indicating whether this instance is checked.
      /// </summary>
      /// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
      public bool IsChecked
      {
         get => this.isChecked;
         set
         {
            // Setting the same value again does nothing, so the executor property is not
            // rewritten.
            if (this.isChecked == value)
            {
               return;
            }

            this.isChecked = value;

            // Update device properties
            ToggleSimulation(value);
         }
      }

      /// <summary>
      /// Cancels the action.
      /// </summary>
      public void CancelAction()
      {
      }

      /// <summary>
      /// Gets the toggle property.
      /// </summary>
      /// <returns>The trace property, or null if there is no executor.</returns>
      public TelveVo.Create3D.IProperty GetExecutorProperty()
      {
         // The result can be null when there is no active component or it has no executor.
         TelveVo.Create3D.ISimComponent component = this.programmingEnvironment.ActiveComponent;
         LanviTix.ProgrammingCore.Execution.IKrlRobotExecutor executor = component?.GetKrlExecutor();
         if (executor == null)
         {
            return null;
         }

         // Extract toggle property or create if not exists
         TelveVo.Create3D.IProperty traceOnlineTcpProperty = executor.GetProperty(PropertyName);
         if (traceOnlineTcpProperty == null)
         {
            // Order -1 and IsVisible false keep the property out of view. The initial value false
            // means tracing is off.
            traceOnlineTcpProperty = executor.CreateProperty(typeof(bool), TelveVo.Create3D.PropertyConstraintType.ReadWrite, PropertyName);
            traceOnlineTcpProperty.Order = -1;
            traceOnlineTcpProperty.IsVisible = false;
            traceOnlineTcpProperty.Value = false;
         }

         return traceOnlineTcpProperty;
      }

      /// <summary>
      /// Releases unmanaged and - optionally - managed resources.
      /// </summary>
      /// <param name="disposing">
      /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
      /// resources.
      /// </param>
      protected virtual void Dispose(bool disposing)
      {
         // Unsubscribing from the old handler and clearing it prevents later state events from
         // reaching a disposed command.
         if (!disposed)
         {
            if (disposing)
            {
               this.programmingEnvironment.ActiveOnlineConnectionChanged -= OnOnlineConnectionChanged;
               if (this.onlineConnectionHandler != null)
               {
                  this.onlineConnectionHandler.StateChanged -= OnConnectionStateChanged;
                  this.onlineConnectionHandler = null;
               }
            }
         }

         disposed = true;
      }

      /// <summary>
      /// Evaluates the can execute command.
      /// </summary>
      /// <returns>Indicates whether the command can be executed.</returns>
      private bool CanExecuteCommand()
      {
         // Without an active online connection, the command cannot run.
         if (this.onlineConnectionHandler == null)
         {
            return false;
         }

         return this.onlineConnectionHandler.State >= OnlineConnectionState.SessionConnectionEstablished;
      }

      /// <summary>
      /// Evaluates the execute command.
      /// </summary>
      private void ExecuteCommand()
      {
         // This writes the current checked state to the executor property. The checked value
         // itself is changed through IsChecked.
         ToggleSimulation(IsChecked);
      }

      /// <summary>
      /// Called when the connection state changes.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
      private void OnConnectionStateChanged(object sender, EventArgs eventArgs)
      {
         EvaluateCanExecute();
      }

      /// <summary>
      /// Called whenever the active online connection changed.
      /// </summary>
      /// <param name="sender">The programming environment.</param>
      /// <param name="e">The event args.</param>
      private void OnOnlineConnectionChanged(object sender, EventArgs e)
      {
         // The previous handler is detached, so only the active connection drives re-evaluation.
         if (this.onlineConnectionHandler != null)
         {
            this.onlineConnectionHandler.StateChanged -= OnConnectionStateChanged;
         }

         this.onlineConnectionHandler = this.programmingEnvironment.ActiveOnlineConnection;
         // When the connection becomes null, the checked state is left unchanged and
         // EvaluateCanExecute is not called.
         if (this.onlineConnectionHandler == null)
         {
            return;
         }

         this.onlineConnectionHandler.StateChanged += OnConnectionStateChanged;

         // The checked state is synced from the executor property, where a non-bool value counts
         // as false. GetExecutorProperty returns null when there is no executor, which also
         // counts as false.
         IsChecked = GetExecutorProperty()?.Value is bool val && val;
      }

      /// <summary>
      /// Sets the traceOnlineTcpProperty.
      /// </summary>
      /// <param name="trace">Defines whether the traceOnlineTcpProperty is set to true or false.</param>
      private void ToggleSimulation(bool trace)
      {
         // Get traceOnlineTcp property
         TelveVo.Create3D.IProperty traceProperty = GetExecutorProperty();
         // Without an executor, the toggle is not stored anywhere.
         if (traceProperty != null)
         {
            traceProperty.Value = trace;
         }
      }

   }
}
