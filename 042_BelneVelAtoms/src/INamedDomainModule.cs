namespace BelneVel.Atoms {
  using System;
  using System.Collections.Generic;
  using System.Drawing.Design;
  using System.Globalization;
  using System.Linq;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.Atoms.Actions;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.Kinematic;
  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.Atoms.Product;
  using System.ComponentModel;

  /// <summary>
  /// KC named Atom model.
  /// </summary>
  public interface INamedDomainModule : IDomainModule, INamedDomainObject, INotifyPropertyChanged {

    /// <summary>
    /// Descriptions of the localized descriptions
    /// </summary>
    string Description {
      // Carries no Persistent attribute, unlike DisplayName; the localized texts are kept in
      // Descriptions.
      get;
      set;
    }

    /// <summary>
    /// Atom Access right folder
    /// </summary>
    [Composition]
    IDomainObjectList<IAccessRight> AccessRights {
      get;
    }

    /// <summary>
    /// List of localized descriptions
    /// </summary>
    [Composition]
    IDomainObjectList<ILanguageText> Descriptions {
      get;
    }

    /// <summary>
    /// Name of Atom.
    /// </summary>
    [Persistent, Virtual, DefaultName]
    string DisplayName {
      get;
      set;
    }


    /// <summary>
    /// Source of the option.
    /// </summary>
    [Composition(1, 1)]
    IPropertiesNode PropertiesRoot {
      // Getter only: the property tree is edited below this root, and the root is never swapped.
      get;
    }

    /// <summary>
    /// Version of Atom
    /// </summary>
    [Persistent]
    new Version Version {
      // The new modifier hides the Version member inherited from IDomainModule; callers typed as
      // the base still see that member.
      get;
      set;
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
    /// Same overloads as on INamedDomainObject; the Type overload narrows the result to customers
    /// of that type.
    /// </summary>
    [KeepImplementation]
    IList<IDomainObject> GetCustomers();
    [KeepImplementation]
    IList<IDomainObject> GetCustomers(Type type);

  }
}
