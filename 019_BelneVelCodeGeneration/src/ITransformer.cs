using JetBrains.Annotations;

namespace BelneVel.CodeGeneration
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Transformer
	/// </summary>
	/// <typeparam name="T">Behandelter Eingabetyp</typeparam>
	/// <typeparam name="P">Ausgabewerttyp</typeparam>
	public interface ITransformer<in T, in P> where P : IPlatformModel
	{
		/// <summary>
		/// Starten Sie die Verarbeitung der
		/// </summary>
		/// <param name="item">zu transformierendes Objekt</param>
		/// <param name="model">Ausgabespeicher</param>
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		void Process([NotNull] T item, [NotNull] P model);
	}
}
