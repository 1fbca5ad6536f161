using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;

namespace BelneVel.CodeGeneration
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Rueckgabewert/Schnittstelle von CodeGeneration수rovider.GetQueriesFrom()
	/// </summary>
	[CLSCompliant(false)]
	public interface IBaseQueries
	{
        /// <summary>
        /// Gets the registrar service from table based properties
        /// </summary>
        ISyritiaComponentFramework Framework { [CanBeNull]get; }

		/// <summary>
		/// Gibt einen Dienst vom fersten IServiceProvider im der Hierarchie der Propertytabelle als Objekt zur黐k
		/// </summary>
		/// <param name="serviceType">Typ des Dientes</param>
		/// <returns>Angeforderter Dienst</returns>
		[CanBeNull]
		Object GetService(Type serviceType);

		/// <summary>
		/// Liefert die Symboltabelle zur黐k
		/// </summary>
		ISymbolTable Symbols { [CanBeNull]get; }

		/// <summary>
		/// Liefert den zu verwendenden Transformationsstragey als String zur黐k
		/// </summary>
		[CanBeNull]
		string GetStrategy();

		/// <summary>
		/// Liefert die H黱fige Typen aus dem Store als IEnumerable zur黐k
		/// </summary>
		/// <typeparam name="T">gew黱schter Typ</typeparam>
		/// <returns>Menge von Objekten</returns>
		IEnumerable<T> Select<T>() where T : class;

        /// <summary>
        /// Gets the extensions that should be supressed for this configuration
        /// </summary>
        [CanBeNull]
        IReadOnlyList<string> SuppressedExtensions { get; }

        /// <summary>
        /// Gets the extensions that are selected for this configuration
        /// </summary>
        [CanBeNull]
        IReadOnlyList<string> SelectedExtensions { get; }

        /// <summary>
        /// Gets a value indicating whether the controller activation should be suppressed for this
        /// configuration
        /// </summary>
        bool SuppressedControllerActivation { get; }
        
        /// <summary>
        /// Gibt einen "Dynamic Property" Wert zur黐k (analog Objektbeziehungswert).
        /// <para>
        /// Siehe Domanobjekt anker : IDomainObjectManager.Lookup((Ziel), (Quelle),  (Attribut im Store.)
        /// </para>
        /// </summary>
        /// <typeparam name="T">Rueckgabetyp</typeparam>
        /// <param name="source">Zielobjekt (Controller, Job, Instruction)</param>
        /// <param name="propertyName">Eigenschaftsname, %xyz% ist moeglich</param>
        /// <param name="defaultValue">Default fuer den Fall, dass xyz weder als Variable existiert noch aufgeloest werde kann</param>
        /// <returns>T DynamicProperty</returns>
        IDynamicProperty<T> GetDynamicProperty<T>([NotNull] IDomainObject source, [NotNull] String propertyName, T defaultValue);
    }
}
