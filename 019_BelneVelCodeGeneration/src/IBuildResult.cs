using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.CodeGeneration
{
	using System.Security.Cryptography;

	/// <summary>
	/// Ergebnisschnittstelle der Transformation
	/// </summary>
	public interface IBuildResult
	{
		/// <summary>
		/// True wenn Transformation erfolgreich
		/// </summary>
		bool BuildSucceeded { get; }

		/// <summary>
		/// Beschreibung der Bereitstellung
		/// </summary>
		ExternalFileManifest DeploymentDescription { [CanBeNull] get; }

		/// <summary>
		/// Liefert den Zielpfad zur黐k
		/// </summary>
		[CanBeNull]
		string TargetPath { get; }

		/// <summary>
		/// Eine geeignete Methode zum Entfernen der Zieldatei(en)
		/// </summary>
		void Clean();
	}
}
