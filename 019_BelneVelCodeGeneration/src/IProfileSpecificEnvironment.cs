namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Schnittstelle zur Botschaft 黚er das Profil
	/// </summary>
	public interface IProfileSpecificEnvironment
	{
		/// <summary>
		/// Gets die profilspezifischer Pfad
		/// </summary>
		string ProfileSpecificPath { get; }

		/// <summary>
		/// Gets den Installationspfad
		/// </summary>
		string RootApplicationPath { get; }
	}
}
