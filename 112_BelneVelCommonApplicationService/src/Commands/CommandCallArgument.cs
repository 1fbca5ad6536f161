using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;
using BelneVel.Common.Configuration;


namespace BelneVel.Common.ApplicationServices.Commands
{
	/// <summary>
	/// A CommandCallArgument specifies a parameter of a <see cref="CommandCall"/>.
	/// </summary>
	public class CommandCallArgument : SyritiaComponentConfigurationListItem
	{
		private string name;
		private string valueString;


		/// <summary>
		/// Creates a new instance of the CommandCallArgument class.
		/// </summary>
		public CommandCallArgument()
		{
		}

		/// <summary>
		/// Creates a new instance of the CommandCallArgument class.
		/// </summary>
		/// <param name="name">System-independent name of the argument.</param>
		public CommandCallArgument(string name)
		{
			// Empty names are rejected like null ones, so an argument built with this constructor
			// always has a name.
			if ( string.IsNullOrEmpty( name ) )
				throw new ArgumentNullException( "name" );

			this.name = name;
			// The value starts empty rather than null, which already passes the not-null check in
			// Validate.
			this.valueString = string.Empty;
		}


		/// <summary>
		/// Gets or sets the system-independent name of the argument.
		/// </summary>
		[XmlAttribute("Name")]
		[Description( "The argument name" )]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}


		/// <summary>
		/// Gets or sets the argument value, given as a string (this must not be null).
		/// </summary>
		[XmlText]
		[Description( "The argument value as a string" )]
		public string ValueString
		{
			get { return valueString; }
			set { valueString = value; }
		}


		/// <summary>
		/// Validates the settings of this component.
		/// </summary>
		/// <seealso cref="SyritiaComponentConfiguration.Validate"/>
		public override void Validate()
		{
			base.Validate();

			// verify the properties
			ConfigurationHelpers.CheckStringProperty( this, "Name" );
			ConfigurationHelpers.CheckPropertyNotNull( this, "ValueString" );

			// Set only after both property checks have run without throwing.
			base.IsValid = true;
		}
	}
}
