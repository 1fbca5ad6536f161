namespace BelneVel.CodeGeneration
{
    using Syritia.ObjectStore.DomainObjects;
    using Atoms.Device;
	using JetBrains.Annotations;

	/// <summary>
	/// Schnittstelle zu Symboltabelle
	/// </summary>
	public interface ISymbolTable
	{
		/// <summary>
		/// Liefert ein Flag zur黐k, ob der Name der Variable im Namensraum bereits existiert.
		/// <para>Der Namensraum ist auf oberster Ebene der Solution definiert</para>
		/// </summary>
		/// <param name="domainObject">Domainobjekt</param>
		/// <param name="propertyName">Eigenschaftsname</param>
		/// <returns>True wenn bekannt</returns>
        bool ExistsVariableName([NotNull] IDomainObject domainObject, [NotNull] string propertyName);

		/// <summary>
		/// Liefert den intern verwendeten Namen der Variable
		/// </summary>
		/// <param name="domainObject">Domainobjekt</param>
		/// <param name="propertyName">Eigenschaftsname</param>
		/// <returns>Name</returns>
        [NotNull]
        string GetVariableName([NotNull] IDomainObject domainObject, [NotNull] string propertyName);

		/// <summary>
		/// Fuegt der Symboltabelle einen neuen Namen hinzu
		/// </summary>
		/// <param name="domainObject">Domainobjekt</param>
		/// <param name="propertyName">Eigenschaftsname</param>
		/// <param name="variableName">Neuer Name</param>
        void AddVariableName([NotNull] IDomainObject domainObject, [NotNull] string propertyName, [NotNull] string variableName);

		/// <summary>
		/// L鰏cht die Symboltabelle f黵 den Controller
		/// </summary>
		/// <param name="target">Device controller</param>
		void DeleteSavedFor(IDeviceController target);

		/// <summary>
		/// Gets or sets TargetController
		/// </summary>
		IDeviceController TargetController { get; set; }

	    /// <summary>
	    /// Check to see if DomainObject table is set
	    /// </summary>
	    /// <param name="target">Domain object target</param>
	    /// <returns>true if object already stored</returns>
        bool HasSymbolFor([NotNull] IDomainObject target);
	}
}
