using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BelneVel.Common.Configuration;


namespace BelneVel.Common.ApplicationServices.Commands.Implementation
{
	/// <summary>
	/// Specifies the argument of a <see cref="CommandInfo"/>.
	/// </summary>
	public class CommandArgumentImpl : Syritia.Components.SyritiaComponentConfigurationListItem, ICommandArgument
	{
		private string name;
		private string valueTypeName;
		private bool isRequired = true;

		/// <summary>
		/// Creates a new instance of the CommandArgumentImpl class.
		/// </summary>
		public CommandArgumentImpl()
		{
		}


		/// <summary>
		/// Gets or sets the system-independent name of the argument.
		/// </summary>
		[XmlAttribute( "Name" )]
		[Description( "The argument name" )]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}


		/// <summary>
		/// Gets or sets the type of the argument value.
		/// </summary>
		[XmlAttribute( "Type" )]
		[Description( "Type (and optionally assembly) of the argument value" )]
		public string ValueTypeName
		{
			get { return valueTypeName; }
			set { valueTypeName = value; }
		}


		/// <summary>
		/// Gets the Type of the argument.
		/// </summary>
		/// <remarks>
		/// This is the value returned by the method <see cref="Type.GetType(string)"/>.
		/// </remarks>
		[XmlIgnore]
		public Type ValueType
		{
			// Resolved again on every read, and throws when the name cannot be resolved because
			// throwOnError is true. A name without an assembly is looked up only in the calling
			// assembly and mscorlib.
			get { return Type.GetType( ValueTypeName, true ); }
		}


		/// <summary>
		/// gets or sets a flag indicating whether this argument is required.
		/// </summary>
		[XmlAttribute( "IsRequired" )]
		[DefaultValue( true )]
		[Description( "True if this argument is required" )]
		public bool IsRequired
		{
			// DefaultValue only affects serialization and designers. An instance built in code
			// starts with true.
			get { return isRequired; }
			set { isRequired = value; }
		}


		/// <summary>
		/// Validates the settings of this component.
		/// </summary>
		public override void Validate()
		{
			base.Validate();

			// verify the properties
			ConfigurationHelpers.CheckStringProperty( this, "Name" );
			ConfigurationHelpers.CheckStringProperty( this, "ValueTypeName" );
			// Reading ValueType here makes an unresolvable type name fail during configuration
			// validation rather than on the first call.
			ConfigurationHelpers.CheckAccessProperty( this, "ValueType" ); // check if the value type can be resolved

			base.IsValid = true;
		}
	}
}
