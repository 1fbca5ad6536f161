using JetBrains.Annotations;

namespace BelneVel.CodeGeneration
{
	using System;

	/// <summary>
	/// Bereitsteller der Empfaengssschnittstelle.
	/// </summary>
	[CLSCompliant(false)]
	public interface IBaseQueriesProvider
	{
		/// <summary>
		/// Liefert die Empfaengerschnittstelle aus einer Propertytabele
		/// </summary>
		/// <param name="storage">Tabelle mit Attributen</param>
		/// <returns>Object oder <c>null</c></returns>
        [CLSCompliant(false)]
        [CanBeNull]
        IBaseQueries GetFrom([NotNull] IPropertyStorage storage);

		/// <summary>
		/// Hinterlegt die Empfaengssschnittstelle in einer Propertytabelle
		/// </summary>
		/// <param name="publishee">Object</param>
		/// <param name="storage">Die Tabelle in die das Objekt unter <c>CodeGeneration.QUERY_TW_NAME</c> praesentiert werden kann</param>
        [CLSCompliant(false)]
        void Publish([NotNull] IBaseQueries publishee, [NotNull] IPropertyStorage storage);

		/// <summary>
		/// Liefert die Symboltabelle aus einer Propertytabele
		/// </summary>
		/// <param name="storage">Tabelle mit Attributen</param>
		/// <returns>Object oder <c>null</c></returns>
        [NotNull]
        ISymbolTable GetSymbolsFrom([NotNull] IPropertyStorage storage);
	}
}
