using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.Configuration;
using BelneVel.Common.Tracing;
using System.Text;


namespace BelneVel.Common.ApplicationServices.Commands.Implementation
{
	/// <summary>
	/// Specifies a command definition.
	/// </summary>
	[XmlRoot( "CommandInfo" )]
	public class CommandInfo : SyritiaComponentConfigurationListItem, ICommandInfo, ICheckableCommand
	{
		/// <summary>
		/// The manager is attached after the configuration is read. The command object is looked up
		/// lazily by ComponentName and SystemName.
		/// </summary>
		private CommandManagerImpl commandManager;
		private Command command;

		private string systemName;
		private string componentName;
		private CommandArgumentImpl[] arguments;

		private bool warnedNonCheckableCommand;


		/// <summary>
		/// Creates a new instance of the CommandInfo class.
		/// </summary>
		public CommandInfo()
		{
		}


		/// <summary>
		/// Called by the manager after Validate and the duplicate check. Tracing, rights checks and
		/// command lookup all go through this reference.
		/// </summary>
		internal void AttachCommandManager( CommandManagerImpl commandManager )
		{
			this.commandManager = commandManager;
		}


		/// <summary>
		/// Gets or sets the System-independent name of this command.
		/// </summary>
		[XmlAttribute( "SystemName" )]
		[Description( "The language-independent name of this command" )]
		public string SystemName
		{
			get { return systemName; }
			set { systemName = value; }
		}


		/// <summary>
		/// Gets or sets the component which implements this command.
		/// </summary>
		[XmlAttribute( "ComponentName" )]
		[Description( "The component that implements this command" )]
		public string ComponentName
		{
			get { return componentName; }
			set { componentName = value; }
		}


		/// <summary>
		/// Gets the arguments of this command.
		/// </summary>
		[XmlIgnore]
		public ICommandArgument[] Arguments
		{
			// The implicit conversion uses array covariance, so the same array instance is
			// returned, not a copy.
			get { ICommandArgument[] args = arguments; return args; }
		}


		/// <summary>
		/// Gets or sets a description of the command arguments.
		/// </summary>
		[XmlElement( ElementName = "CommandArgument", Type = typeof( CommandArgumentImpl ) )]
		[Description( "The arguments of the command in order of appearance" )]
		public CommandArgumentImpl[] ArgumentsImpl
		{
			get { return arguments; }
			set { arguments = value; }
		}


		/// <summary>
		/// Gets the associated command manager that is used to access this command.
		/// </summary>
		/// <remarks>
		/// This is a service provided by the class <see cref="CommandManagerImpl"/>.
		/// </remarks>
		public ICommandManager CommandManager
		{
			get { return commandManager; }
		}


		/// <summary>
		/// Gets a flat that specifies whether this command is currently enabled or not.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="parameters">Parameters for the command.</param>
		/// <returns>For details see the <see cref="Syritia.Components.Command.GetCommandState"/> method of the
		/// underlying command class.</returns>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
		public CommandStates GetCommandState( object context, params object[] parameters )
		{
			// When no arguments are declared, no check is made here and the parameters reach the
			// command as given.
			if ( arguments != null ) ValidateArguments( parameters );

			return Command.GetCommandState( context, parameters );
		}


		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="parameters">Parameters for the command.</param>
		/// <remarks>For details see the <see cref="Syritia.Components.Command.Execute(object)"/> method of the underlying command class.</remarks>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
		public void Execute( object context, params object[] parameters )
		{
			if ( arguments != null ) ValidateArguments( parameters );

			InternalExecute( context, parameters );
		}


		/// <summary>
		/// Validates the arguments.
		/// </summary>
		/// <param name="parameters">The parameters to check.</param>
		/// <remarks>
		/// Tests if <i>parameters</i> matches the current arguments or not. The method throws an
		/// exception of <i>parameters</i> do not actually match.
		/// </remarks>
		/// <exception cref="ArgumentNullException"><i>parameters</i> is null.</exception>
		/// <exception cref="ArgumentException"><i>parameters</i> does not match the actual signature of the command.</exception>
		[SuppressMessage( "Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.ArgumentException.#ctor(System.String,System.String)" )]
		public void ValidateArguments( object[] parameters )
		{
			if ( parameters == null ) throw new ArgumentNullException( "parameters" );

			// Example: three declared arguments with the first two required give requiredArgCount
			// 2 and maxArgCount 3, so two or three parameters pass.
			int requiredArgCount = 0;
			int maxArgCount = 0;

			if ( arguments != null )
			{
				maxArgCount = arguments.Length;
				for ( int i = 0; i < maxArgCount; i++ )
				{
					if ( arguments[i].IsRequired ) requiredArgCount++;
				}
			}

			if ( parameters == null || parameters.Length < requiredArgCount )
			{
				throw new ArgumentException( string.Format( "Command \"{0}\": Not enough arguments passed!", this.SystemName ) );
			}
			// With no declared arguments maxArgCount stays 0, so any non-empty parameter array is
			// rejected.
			if ( parameters.Length > maxArgCount )
			{
				throw new ArgumentException( string.Format( "Command \"{0}\": Too many arguments passed!", this.SystemName ) );
			}

			if ( arguments != null )
			{
				// Parameters match declared arguments by position. Trailing optional arguments may
				// be left out, but none can be skipped in between.
				for ( int i = 0; i < parameters.Length; i++ )
				{
					CommandArgumentImpl arg = arguments[i];
					object param = parameters[i];

					// Null passes only for reference types. Nullable<T> also reports IsValueType,
					// so null is refused for it too.
					if ( param == null )
					{
						if ( arg.ValueType.IsValueType )
						{
							throw new ArgumentException( string.Format( "Command \"{0}\": ValueType argument \"{1}\" is null!", this.SystemName, arg.Name ) );
						}
					}
					else
					{
						// IsInstanceOfType also accepts subclasses and implementers of the
						// declared type.
						if ( !arg.ValueType.IsInstanceOfType( param ) )
						{
							throw new ArgumentException( string.Format( "Command \"{0}\": Argument \"{1}\" has not the expected type!", SystemName, arg.Name ) );
						}
					}
				}
			}
		}


		/// <summary>
		/// Gets the state of the command for the given call.
		/// </summary>
		/// <param name="call">The command call.</param>
		/// <param name="context">The context.</param>
		/// <returns>The command state; not enabled if the call requires a right the user does not have.</returns>
		public CommandStates GetCommandStateForCall( CommandCall call, object context )
		{
			if ( call == null ) throw new ArgumentNullException( "call" );
			// OrderedParameters is passed on unchecked here, so the call must have validated them
			// already.
			if ( !call.AreArgumentsValidated ) throw new InvalidOperationException( string.Format( "CommandCall \"{0}\" did not validate its arguments.", call.CommandName ) );

			CommandStates state = Command.GetCommandState( context, call.OrderedParameters );
			// Rights are only asked about when the command would otherwise be enabled. Only the
			// Enabled flag is cleared; other state flags stay.
			if ( call.IsRightRequired && ( state & CommandStates.Enabled ) == CommandStates.Enabled &&
				!commandManager.CheckRight( call.RequiredRight ) )
				state = state & ~CommandStates.Enabled;

			return state;
		}


		/// <summary>
		/// Executes the command for the given call.
		/// </summary>
		/// <param name="call">The command call.</param>
		/// <param name="context">The context.</param>
		public void ExecuteCall( CommandCall call, object context )
		{
			if ( call == null ) throw new ArgumentNullException( "call" );
			if ( !call.AreArgumentsValidated ) throw new InvalidOperationException( string.Format( "CommandCall \"{0}\" did not validate its arguments.", call.CommandName ) );

			InternalExecute( context, call.OrderedParameters );
		}


		/// <summary>
		/// Checks the command.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="parameters">Parameters for the command.</param>
		/// <remarks>The check is passed on to the underlying command if it implements <see cref="ICheckableCommand"/>.</remarks>
		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
		public void Check( object context, object[] parameters )
		{
			if ( arguments != null ) ValidateArguments( parameters );

			ICheckableCommand checkable = this.Command as ICheckableCommand;
			if ( checkable != null )
			{
				checkable.Check( context, parameters );
			}
			else
			{
				// The notice is traced once per definition, not on every check.
				if ( !warnedNonCheckableCommand )
				{
					commandManager.Trace.WriteLine( TraceEventType.Information, "The command \"{0}\" does not implement \"ICheckableCommand\".", this.systemName );
					warnedNonCheckableCommand = true;
				}
			}
		}


		/// <summary>
		/// Validates the settings of this component.
		/// </summary>
		/// <seealso cref="SyritiaComponentConfiguration.Validate"/>
		public override void Validate()
		{
			base.Validate();

			// verify the properties
			ConfigurationHelpers.CheckStringProperty( this, "SystemName" );
			ConfigurationHelpers.CheckStringProperty( this, "ComponentName" );

			// check arguments
			if ( arguments != null )
			{
				// Required arguments must come first, so that ValidateArguments can count them as
				// a prefix. A sequence of required, optional, required is refused.
				bool foundOptional = false;

				foreach ( CommandArgumentImpl argument in arguments )
				{
					// Each argument is validated before the ordering rule, so a bad name or type
					// is reported first.
					argument.Validate();

					if ( argument.IsRequired )
					{
						if ( foundOptional )
						{
							ConfigurationHelpers.ThrowConfigurationError( this, "Arguments", string.Format( "CommandInfo: No required argument can follow an optional argument in command \"{0}\".", SystemName ) );
						}
					}
					else
					{
						foundOptional = true;
					}
				}
			}
		}


		#region Private members.

		internal void AccessCommand()
		{
			// A resolved command is cached. A failed lookup throws and is tried again on the next
			// access.
			if ( this.command != null ) return;

			ISyritiaCommandProvider commandProvider = commandManager.ComponentFramework.GetComponent( ComponentName ) as ISyritiaCommandProvider;

			if ( commandProvider == null )
				throw new InvalidConfigFileException( string.Format( "The component \"{0}\" that implements the command \"{1}\" cannot be found.", ComponentName, SystemName ) );

			if ( commandProvider.Commands != null )
			{
				foreach ( Command cmd in commandProvider.Commands )
				{
					// Matched against OriginalName by exact, case-sensitive comparison; the first
					// match wins.
					if ( cmd.OriginalName == SystemName )
					{
						command = cmd;
						break;
					}
				}
			}

			if ( this.command == null )
				throw new InvalidConfigFileException( string.Format( "The component \"{0}\" does not implement the command \"{1}\".", ComponentName, SystemName ) );
		}


		private void InternalExecute( object context, object[] parameters )
		{
			PrettyTraceSource trace = commandManager.Trace;

			// The message is only built when Information tracing is on, so calls are not formatted
			// needlessly.
			if ( trace.Switch.ShouldTrace( TraceEventType.Information ) )
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat( "Executing command \"{0}\"", this.SystemName );
				if ( parameters != null && parameters.Length > 0 )
				{
					for ( int i = 0; i < parameters.Length; i++ )
					{
						CommandArgumentImpl arg = arguments != null && i < arguments.Length ? arguments[i] : null;
						object param = parameters[i];
						sb.AppendFormat( " {0}=\"{1}\"", arg != null ? arg.Name : i.ToString(), param == null ? "null" : param.ToString() );
					}
				}
				else
				{
					sb.Append( " without arguments" );
				}
				trace.WriteLine( TraceEventType.Information, sb.ToString() );
			}

			// A disabled command is only traced, not stopped. Its state is queried only when
			// Warning tracing is on.
			if ( trace.Switch.ShouldTrace( TraceEventType.Warning ) && ( Command.GetCommandState( context, parameters ) & CommandStates.Enabled ) != CommandStates.Enabled )
			{
				trace.WriteLine( TraceEventType.Warning, "Executing disabled command \"{0}\"!", this.SystemName );
			}

			IDialogService dialogService = commandManager.DialogService;
			try
			{
				// The dialog service is null until startup has completed. BeginBusy and EndBusy
				// are paired through finally, so the busy state ends even when the command throws.
				if ( dialogService != null ) dialogService.BeginBusy( false );
				Command.Execute( context, parameters );
			}
			finally
			{
				if ( dialogService != null ) dialogService.EndBusy();
			}
		}

		private Command Command
		{
			// The first access goes through AccessCommand, which throws InvalidConfigFileException
			// if the component or command is missing.
			get { if ( command == null ) AccessCommand(); return command; }
		}

		#endregion
	}
}
