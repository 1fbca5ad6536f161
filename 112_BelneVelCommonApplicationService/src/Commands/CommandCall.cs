using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;
using BelneVel.Common.Configuration;
using BelneVel.Common.Tracing;


namespace BelneVel.Common.ApplicationServices.Commands
{
	/// <summary>
	/// A configured call of a command of the <see cref="ICommandManager"/> with fixed argument values
	/// (used by menu items, views and soft keys).
	/// </summary>
	/// <remarks>
	/// The call is bound to a service provider by <see cref="Attach(IServiceProvider)"/>. On first use the
	/// command is looked up and the argument strings are converted, in the order the command declares
	/// its arguments, into <see cref="OrderedParameters"/>.
	/// </remarks>
	public class CommandCall : SyritiaComponentConfigurationListItem
	{
		private static readonly PrettyTraceSource trace = TraceSourceFactory.GetSource( PredefinedTraceSource.Framework );

		private IServiceProvider serviceProvider;
		private ICommandInfo commandInfo;
		private object[] orderedParameters;


		/// <summary>
		/// Creates a new instance of the CommandCall class.
		/// </summary>
		public CommandCall()
		{
		}


		/// <summary>
		/// Creates a new instance of the CommandCall class.
		/// </summary>
		/// <param name="commandName">System name of the command to call.</param>
		public CommandCall( string commandName )
		{
			if ( string.IsNullOrEmpty( commandName ) )
				throw new ArgumentNullException( "commandName" );

			this.CommandName = commandName;
		}


		/// <summary>
		/// Gets or sets the name of this call (unique within a view).
		/// </summary>
		[XmlAttribute( "SystemName" )]
		[Description( "The name of this command call" )]
		public string SystemName { get; set; }


		/// <summary>
		/// Gets or sets the system name of the called command.
		/// </summary>
		[XmlAttribute( "CommandName" )]
		[Description( "The system name of the called command" )]
		public string CommandName { get; set; }


		/// <summary>
		/// Gets or sets the right the user needs for this call (optional).
		/// </summary>
		[XmlAttribute( "RequiredRight" )]
		[Description( "The right required to execute the call" )]
		public string RequiredRight { get; set; }


		/// <summary>
		/// Gets or sets the argument values of the call.
		/// </summary>
		[XmlElement( ElementName = "Argument", Type = typeof( CommandCallArgument ) )]
		[Description( "The argument values of the call" )]
		public CommandCallArgument[] Arguments { get; set; }


		[XmlIgnore]
		public bool IsRightRequired
		{
			get { return !string.IsNullOrEmpty( this.RequiredRight ); }
		}


		[XmlIgnore]
		public bool IsAttached
		{
			get { return this.serviceProvider != null; }
		}


		/// <summary>
		/// Gets whether the argument values have been converted and checked against the command.
		/// </summary>
		[XmlIgnore]
		public bool AreArgumentsValidated
		{
			get { return this.orderedParameters != null; }
		}


		/// <summary>
		/// Gets the converted argument values in the order the command declares them.
		/// </summary>
		[XmlIgnore]
		public object[] OrderedParameters
		{
			get { return this.orderedParameters; }
		}


		/// <summary>
		/// Binds the call to the services (the <see cref="ICommandManager"/>) it executes through.
		/// </summary>
		public void Attach( IServiceProvider serviceProvider )
		{
			if ( serviceProvider == null )
				throw new ArgumentNullException( "serviceProvider" );

			this.serviceProvider = serviceProvider;
			this.commandInfo = null;
			this.orderedParameters = null;
		}


		/// <summary>
		/// Binds the call to the services of the component framework of a component.
		/// </summary>
		internal void Attach( SyritiaComponent owner )
		{
			Attach( owner.ComponentFramework );
		}


		/// <summary>
		/// Checks that the command exists, that the arguments fit it, and passes the check on to the command.
		/// </summary>
		public void Check()
		{
			Resolve();

			ICheckableCommand checkable = this.commandInfo as ICheckableCommand;
			if ( checkable != null )
			{
				checkable.Check( null, this.orderedParameters );
			}
		}


		/// <summary>
		/// Gets the state of the called command; any failure is traced and gives a disabled state.
		/// </summary>
		/// <summary>
		/// Gets whether the called command is enabled now (see <see cref="SafeGetState"/>).
		/// </summary>
		public bool IsEnabled => ( SafeGetState() & CommandStates.Enabled ) == CommandStates.Enabled;


		public CommandStates SafeGetState()
		{
			try
			{
				Resolve();
				return this.commandInfo.GetCommandStateForCall( this, null );
			}
			catch ( Exception ex )
			{
				trace.WriteException( ex, false, "Cannot get the state of command call \"{0}\".", this.CommandName );
				return CommandStates.Disabled;
			}
		}


		/// <summary>
		/// Executes the called command; any failure is traced, not thrown. A call requiring a right the
		/// user does not have is not executed.
		/// </summary>
		public void SafeExecute( object context )
		{
			try
			{
				Resolve();
				if ( this.IsRightRequired && ( this.commandInfo.GetCommandStateForCall( this, context ) & CommandStates.Enabled ) != CommandStates.Enabled )
				{
					trace.WriteLine( TraceEventType.Warning, "Command call \"{0}\" not executed: right \"{1}\" missing or command disabled.", this.CommandName, this.RequiredRight );
					return;
				}

				this.commandInfo.ExecuteCall( this, context );
			}
			catch ( Exception ex )
			{
				trace.WriteException( ex, true, "Executing command call \"{0}\" failed.", this.CommandName );
			}
		}


		/// <summary>
		/// Validates the settings of this component.
		/// </summary>
		public override void Validate()
		{
			base.Validate();

			ConfigurationHelpers.CheckStringProperty( this, "CommandName" );
			ConfigurationHelpers.CheckOptionalStringProperty( this, "SystemName" );
			ConfigurationHelpers.CheckOptionalStringProperty( this, "RequiredRight" );
			ConfigurationHelpers.ValidateChildConfigurationArray( this, "Arguments", true );

			this.IsValid = true;
		}


		private void Resolve()
		{
			if ( this.orderedParameters != null ) return;

			if ( this.serviceProvider == null )
				throw new InvalidOperationException( string.Format( "CommandCall \"{0}\" is not attached.", this.CommandName ) );

			if ( this.commandInfo == null )
			{
				ICommandManager manager = this.serviceProvider.GetService( typeof( ICommandManager ) ) as ICommandManager;
				if ( manager == null )
					throw new ServiceNotFoundException( "ICommandManager" );

				this.commandInfo = manager.GetCommandInfo( this.CommandName );
				if ( this.commandInfo == null )
					throw new KeyNotFoundException( string.Format( "The command \"{0}\" is not defined.", this.CommandName ) );
			}

			this.orderedParameters = OrderParameters( this.commandInfo.Arguments ?? new ICommandArgument[0] );
		}


		/// <summary>
		/// Converts the argument values into the order of the declared arguments. Trailing optional
		/// arguments may be left out, but none can be skipped in between.
		/// </summary>
		private object[] OrderParameters( ICommandArgument[] declared )
		{
			Dictionary<string, CommandCallArgument> given = new Dictionary<string, CommandCallArgument>();
			if ( this.Arguments != null )
			{
				foreach ( CommandCallArgument argument in this.Arguments )
				{
					if ( given.ContainsKey( argument.Name ) )
						throw new ArgumentException( string.Format( "CommandCall \"{0}\": Argument \"{1}\" is given more than once!", this.CommandName, argument.Name ) );
					given[argument.Name] = argument;
				}
			}

			List<object> parameters = new List<object>();
			bool gap = false;
			foreach ( ICommandArgument argument in declared )
			{
				CommandCallArgument value;
				if ( !given.TryGetValue( argument.Name, out value ) )
				{
					if ( argument.IsRequired )
						throw new ArgumentException( string.Format( "CommandCall \"{0}\": Required argument \"{1}\" is missing!", this.CommandName, argument.Name ) );
					gap = true;
					continue;
				}

				if ( gap )
					throw new ArgumentException( string.Format( "CommandCall \"{0}\": Argument \"{1}\" follows an omitted optional argument!", this.CommandName, argument.Name ) );

				given.Remove( argument.Name );
				parameters.Add( ConvertValue( argument, value.ValueString ) );
			}

			if ( given.Count > 0 )
				throw new ArgumentException( string.Format( "CommandCall \"{0}\": The command has no argument \"{1}\"!", this.CommandName, string.Join( ", ", given.Keys ) ) );

			return parameters.ToArray();
		}


		private object ConvertValue( ICommandArgument argument, string valueString )
		{
			Type type = argument.ValueType;
			if ( type == typeof( string ) || type == typeof( object ) ) return valueString;

			try
			{
				return TypeDescriptor.GetConverter( type ).ConvertFromInvariantString( valueString );
			}
			catch ( Exception ex )
			{
				throw new ArgumentException( string.Format( "CommandCall \"{0}\": Value \"{1}\" of argument \"{2}\" cannot be converted to {3}!", this.CommandName, valueString, argument.Name, type.Name ), ex );
			}
		}
	}
}
