using System;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.Components.Design;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using BelneVel.Common.ApplicationServices.Configuration;
using BelneVel.Common.Configuration;
using BelneVel.Common.Startup;
using BelneVel.Common.Tracing;
using BelneVel.Common.ApplicationServices.Dialogs;


namespace BelneVel.Common.ApplicationServices.Commands.Implementation
{
	/// <summary>
	/// Handles command invocation and provides command metadata.
	/// </summary>
	[SyritiaComponentServiceAttribute( typeof( ICommandManager ) )]
    [SuppressMessage( "Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "No unmanaged resources." )]
    public class CommandManagerImpl : SyritiaComponent, ICommandManager, IStartupCheckable
    {
        /// <summary>
        /// Filled once, on first use, by EnsureCommandMapAvailable. Keys are SystemName values
        /// compared ordinally and case-sensitively.
        /// </summary>
        private Dictionary<string, CommandInfo> commandInfos;
        private PrettyTraceSource trace = TraceSourceFactory.GetSource( PredefinedTraceSource.Framework );

        private IDialogService dialogService;

        private IAuthorizationService authorizationService;
        private bool authorizationServiceRequested;

        /// <summary>
        /// Creates a new instance of the CommandManagerImpl class.
        /// </summary>
        public CommandManagerImpl()
        {
        }


        /// <summary>
        /// Initializes the component.
        /// </summary>
        /// <remarks>
        /// Will be called once after the components of the <see cref="ComponentFramework"/>
        /// have been created. No interactions with other components is allowed in this method.
        /// </remarks>
        public override void Initialize()
        {
            base.Initialize();

			// The dialog service is fetched only after startup, since Initialize must not interact
			// with other components. Until then commands run without a busy indicator.
			ComponentFramework.StartupCompleted += new EventHandler( ComponentFramework_StartupCompleted );
		}


		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
		private void ComponentFramework_StartupCompleted( object sender, EventArgs e )
		{
			dialogService = GetService( typeof( IDialogService ) ) as IDialogService;
		}


		/// <summary>
		/// Returns the command with the given name.
		/// </summary>
		/// <param name="commandName">Name of the command.</param>
		/// <returns>The command information with the given name.</returns>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">The command is not defined.</exception>
		/// <exception cref="ArgumentNullException"><i>commandName</i> is a null or empty string (which is an invalid command name).</exception>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
		public ICommandInfo GetCommandInfo( string commandName )
		{
			if ( string.IsNullOrEmpty( commandName ) ) throw new ArgumentNullException( "commandName" );

			EnsureCommandMapAvailable();

			// ContainsKey is checked first only to give a message that names the command.
			if ( !commandInfos.ContainsKey( commandName ) ) throw new KeyNotFoundException( string.Format( "The command \"{0}\" is not defined.", commandName ) );

			return commandInfos[commandName];
		}


		/// <summary>
		/// Gets a collection of all available CommandInfos available in this manager.
		/// </summary>
		/// <value>The command infos.</value>
		public IEnumerable<ICommandInfo> CommandInfos
		{
			get
			{
				EnsureCommandMapAvailable();

				// This is a lazy iterator: the map is loaded when enumeration starts, not when the
				// property is read.
				foreach ( CommandInfo cmd in commandInfos.Values )
				{
					yield return cmd;
				}
			}
		}

		/// <summary>
		/// Returns a flag that indicates whether the specified command is defined or not.
		/// </summary>
		/// <param name="commandName">Name of the command.</param>
		/// <returns><c>True</c> if that command is defined, <c>false</c> otherwise.</returns>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
		public bool ContainsCommand( string commandName )
		{
			if ( string.IsNullOrEmpty( commandName ) ) throw new ArgumentNullException( "commandName" );

			EnsureCommandMapAvailable();

			return commandInfos.ContainsKey( commandName );
		}


		/// <summary>
		/// Checks whether all commands are available and associated correctly.
		/// </summary>
		public void Check()
		{
			// Resolving every command here makes a missing component or command surface as a
			// configuration error during the startup check rather than at first use.
			EnsureCommandMapAvailable();
			foreach ( CommandInfo cmd in commandInfos.Values )
			{
				cmd.AccessCommand();
			}
		}


		#region Private members.

		internal PrettyTraceSource Trace
		{
			get { return this.trace; }
		}

		internal IDialogService DialogService
		{
			get { return this.dialogService; }
		}


		internal bool CheckRight( string right )
		{
			// Reading the property fetches the service at most once. Without an authorization
			// service every right is granted.
			return AuthorizationService == null || authorizationService.HasRight( right, null );
		}


		private void EnsureCommandMapAvailable()
		{
			// commandInfos is assigned before loading, so loading is attempted only once. An
			// exception midway leaves only the entries added so far.
			if ( commandInfos == null )
			{
				commandInfos = new Dictionary<string, CommandInfo>();

				CommandInfo[] cmds = (CommandInfo[])ConfigurationService.ReadConfiguration( new string[] { 
					"BelneVel.Common.Commands",
					"BelneVel.SmartHMI.Commands"
				} );

				if ( cmds != null )
				{
					foreach ( CommandInfo cmd in cmds )
					{
						// A null entry is a configuration error, as is a SystemName defined twice
						// across both sections.
						if ( cmd == null ) throw new InvalidConfigFileException( "Command configuration" );
						cmd.Validate();

						if ( commandInfos.ContainsKey( cmd.SystemName ) )
						{
							throw new InvalidConfigFileException( string.Format( "The command \"{0}\" is defined more than once!", cmd.SystemName ) );
						}

						// Attached only after validation and the duplicate check have passed.
						cmd.AttachCommandManager( this );

						commandInfos[cmd.SystemName] = cmd;
					}
				}
			}
		}


		private IAuthorizationService AuthorizationService
		{
			get
			{
				// The service is requested only once, so a missing service is not looked up again.
				if ( !authorizationServiceRequested )
				{
					authorizationServiceRequested = true;
					authorizationService = GetService( typeof( IAuthorizationService ) ) as IAuthorizationService;
				}
				return authorizationService;
			}
		}

		#endregion
	}
}
