namespace BelneVel.CodeGeneration
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Marked obsolete, so every use is flagged with a warning when building.
	/// </summary>
	[Obsolete("Interface will be removed in next Version (propbably in  WorkVisual 3.1)")]
	public interface ITextTransformationEngine
	{
		/// <summary>
		/// Eine Model verarbeiten
		/// Transformation einleiten
		/// <param name="model">IPlatformModel</param>
		/// Transformation abrollen und Ausgabegeraet aktualisieren
		/// </summary>
		void ProcessAndPackageOutput(IPlatformModel model);

		/// <summary>
		/// Fuegt die angegebenen Dateien den aktuellen Package hinzu.
		/// </summary>
		/// <param name="files">Generierte Dateien</param>
		void PackageFiles(IEnumerable<IBuildResult> files);

		/// <summary>
		/// Schlie顸 den aktuellen Package und ersetzt ihn durch den nachfolgenden
		/// </summary>
		void ClosePackage();
	}
}
