namespace BelneVel.Atoms {
  using System;
  using System.Collections.Generic;
  using System.Drawing.Design;
  using System.Linq;

  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;

  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.Atoms.Path;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.Product;
	using System.Globalization;
  using System.ComponentModel;
  using BelneVel.Atoms.Actions;

  /// <summary>
  ///  Interface for objects that can be associated with single Conections.
  /// </summary>
  public interface INamedDomainObject : IDomainObject, INotifyPropertyChanged {


    /// <summary>
    /// List of Access Rights.
    /// </summary>
    [Composition]
    [Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
    new IDomainObjectList<IAccessRight> AccessRights {
      // The new modifier hides the AccessRights member of IDomainObject; what callers get depends
      // on the static type they use.
      get;
    }

    /// <summary>
    /// Carries no Persistent attribute, unlike DisplayName.
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Model name that can be display for user
    /// </summary>
    [Persistent, Virtual, DefaultName]
    string DisplayName {
      get;
      set;
    }

    /// <summary>
    /// List of localized descriptions
    /// </summary>
    [Composition]
    IDomainObjectList<ILanguageText> Descriptions {
      get;
    }

    /// <summary>
    /// Source of the option.
    /// </summary>
    [Composition(1, 1)]
    IPropertiesNode PropertiesRoot {
      get;
    }

    /// <summary>
    /// Returns the description for the given culture.
    /// </summary>
    /// <param name="culture">The language culture to retrieve the description from.</param>
    /// <returns>Description for given culture.</returns>
    [KeepImplementation]
    string GetDescription(CultureInfo culture);

    /// <summary>
    /// Returns the description for the given culture.
    /// </summary>
    /// <param name="culture">The language culture to retrieve the description from.</param>
    /// <param name="fallBackToDefaultCulture">Defines if a fallBack to the default Culture should be used:</param>
    /// <returns>Description for given culture.</returns>
    [KeepImplementation]
    string GetDescription(CultureInfo culture, bool fallBackToDefaultCulture);


    /// <summary>
    /// Adds or changes the language specific description of a ILanguageAtom object. Empty strings will cause the existing description to be removed.
    /// </summary>
    /// <param name="culture">The culture of the description.</param>
    /// <param name="localizedVal">The actual language description.</param>   
    [KeepImplementation]
    void SetDescription(CultureInfo culture, string localizedVal);


    /// <summary>
    /// Gets all the domain objects of the three domains that connect to this atom. 
    /// </summary>
    /// <returns>A list of objects whose type is derived from DomainObjectBase.</returns>
    [KeepImplementation]
    IList<IDomainObject> GetCustomers();

    /// <summary>
    /// Returns a list of all customers of a specific type.
    /// NOTE this is different from using a query for this object because it returns 
    /// all customers regardless of the editing state of these customers.
    /// </summary>
    /// <param name="type">Object type in form of System.Type</param>
    /// <returns>List of customers of the specified type.</returns>
    [KeepImplementation]
    IList<IDomainObject> GetCustomers(Type type);

    /// <summary>
    /// The id = null default is compiled into each caller, so changing it requires recompiling
    /// those callers. A null id is the value used when no id is given.
    /// </summary>
    [KeepImplementation]
		IEnumerable<T> GetConnections<T>(string id=null) where T : IDomainObjectConnection;
		/// <summary>
		/// TO filters the returned objects and has the same bound as a connection's Source and
		/// Sink; TC selects the connection type.
		/// </summary>
		[KeepImplementation]
		IEnumerable<TO> GetConnectionSources<TO,TC>(string id=null) where TO : INamedDomainObject where TC : IDomainObjectConnection;
		[KeepImplementation]
		IEnumerable<TO> GetConnectionSinks<TO,TC>(string id=null) where TO : INamedDomainObject where TC : IDomainObjectConnection;
		/// <summary>
		/// Takes the same type parameters as the Sources and Sinks variants.
		/// </summary>
		[KeepImplementation]
		IEnumerable<TO> GetConnectionOpposites<TO,TC>(string id=null) where TO : INamedDomainObject where TC : IDomainObjectConnection;
		/// <summary>
		/// Implementers must match this exact method name.
		/// </summary>
		[KeepImplementation]
		string GetObjectIdentifer();
  }
}
