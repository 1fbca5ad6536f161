using JetBrains.Annotations;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Schnittstelle zur Transformationseinheit.
	/// <para>
	/// Der Transformationseinheit erh哢t den uebergeordneten Transformer, sein Kontroller.
	/// </para>
	/// </summary>
	public interface ITarget
	{
		/// <summary>
		/// Starten Sie die Verarbeitung des Kontrollers.
		/// </summary>
		/// <param name="item">zu transformierendes Objekt</param>
		/// <param name="model">Ausgabespeicher</param>
		/// <param name="outputDirectory">Zielpfad</param>
		/// <returns>Transformationsergebnis</returns>
        [NotNull]
        IBuildResult Build(object item, [NotNull] IPlatformModel model, [NotNull] string outputDirectory);
	}
}
