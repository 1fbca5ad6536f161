namespace BelneVel.Common.ApplicationServices.ViewManager.Implementation
{
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Syritia.Components;
	using BelneVel.Common.Configuration;

	/// <summary>
	/// Configuration for a single DisplayMapping
	/// </summary>
	public class DisplayMappingConfiguration : SyritiaComponentConfigurationListItem
	{
		private string category;
		private string targetDisplay;
		private string targetDisplayProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayMappingConfiguration"/> class.
		/// </summary>
		public DisplayMappingConfiguration()
		{
		}

		/// <summary>
		/// Gets or sets the mapping category.
		/// </summary>
		[XmlAttribute("Category")]
		[Description("The category of the mapping")]
		public string Category
		{
			get
			{
				return this.category;
			}

			set
			{
				this.category = value;
			}
		}

		/// <summary>
		/// Gets or sets the target display name.
		/// </summary>
		[XmlAttribute("Display")]
		[Description("The target display")]
		public string TargetDisplay
		{
			get
			{
				return this.targetDisplay;
			}

			set
			{
				this.targetDisplay = value;
			}
		}

		/// <summary>
		/// Gets or sets the target display provider name.
		/// </summary>
		[XmlAttribute("DisplayProvider")]
		[Description("The target display provider")]
		public string TargetDisplayProvider
		{
			get
			{
				return this.targetDisplayProvider;
			}

			set
			{
				this.targetDisplayProvider = value;
			}
		}

		/// <summary>
		/// Gets the target DisplaySource.
		/// </summary>
		[XmlIgnore]
		public DisplaySource Target
		{
			get
			{
				// Built anew on each read from the current attribute values, so changes to the
				// display or provider apply at once. The provider may be null, since it is
				// optional.
				return new DisplaySource(this.targetDisplay, this.targetDisplayProvider);
			}
		}

		/// <summary>
		/// Validates the configuration
		/// </summary>
		public override void Validate()
		{
			base.Validate();

			// Category and display are required. The provider is optional.
			ConfigurationHelpers.CheckStringProperty(this, "Category");
			ConfigurationHelpers.CheckStringProperty(this, "TargetDisplay");
			ConfigurationHelpers.CheckOptionalStringProperty(this, "TargetDisplayProvider");

			// Reached only after the base check and the property checks return, so IsValid marks a
			// configuration that has been checked.
			this.IsValid = true;
		}
	}
}
