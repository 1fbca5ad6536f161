#region

using Syritia.Components;
using JetBrains.Annotations;

#endregion

namespace BelneVel.AtomsServices.CriticalParameters
{
	/// <summary>
	/// <see cref="ICriticalParameterProvidersFactory "/> configurations.
	/// </summary>
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	[System.Xml.Serialization.XmlRoot(ElementName = "CriticalParameterProvidersFactory")]
	public class CriticalParameterProvidersFactoryConfiguration : SyritiaComponentConfigurationListItem
	{
		#region Constants

		/// <summary>
		/// Name of the section
		/// </summary>
		public const string ConfigurationSection = "BelneVel.CriticalParameters.ProviderFactories";

		#endregion

		/// <summary>
		/// Gets or sets the type of the provider.
		/// </summary>
		/// <value>The type of the provider.</value>
		[JetBrains.Annotations.UsedImplicitly(ImplicitUseKindFlags.Assign)]
		[System.Xml.Serialization.XmlAttribute("Type")]
		public string Type { get; set; }
	}
}
