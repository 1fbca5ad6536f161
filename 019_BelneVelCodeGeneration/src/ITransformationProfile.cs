using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Schnittstelle zu einem Profil. Ein Profil ist ein Property-Bereich, der als Botschaft dient.
	/// </summary>
	/// <para>
	/// Der Property-Bereich wird im 踝ergabeparameter der Methode Build uebergeben,
	/// die IPlugInSource implementiert.</para>
	public interface ITransformationProfile : IProfileSpecificEnvironment, IPropertyStorage
	{
		/// <summary>
		/// Gets or sets the Typbezeichnung des Controllers
		/// </summary>
		string ControllerType { get; set; }

		/// <summary>
		/// Gets or sets the Versionsnummer des Controllers
		/// </summary>
		string ControllerVersion { get; set; }

        /// <summary>
        /// Gets or sets the strategy
        /// </summary>
        [CanBeNull]
        string Strategy { [NotNull]get; [NotNull]set; }

		/// <summary>
		/// Gets or sets the Informationen ueber das Projekt
		/// </summary>
		ProjectInfo Project { get; set; }

		/// <summary>
		/// Gets or sets the ZielController
		/// </summary>
        [CanBeNull]
        IDeviceController TargetDevice { get; set; }
	}
}
