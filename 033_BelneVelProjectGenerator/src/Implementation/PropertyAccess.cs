using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using System;
using System.Globalization;

namespace BelneVel.ProjectGenerator.Implementation
{
  /// <summary>
  /// Simple extensions that can be used for setting or getting Atom properties
  /// </summary>
  public static class PropertyAccess
  {
    /// <summary>
    /// Sets the value of a property on an <see cref="INamedDomainObject"/>. The uri can either be a <see cref="PropertiesNodeExtensions.Property">property</see>, a <see cref="PropertiesNodeExtensions.Property">uri property</see> or a <see cref="PropertiesNodeExtensions.Property">clr property</see>.
    /// The uris are in the form:
    /// * wov://fqn:type - for properties, .e.g.: wov://SafeOp.Master1.Max_Velocity_Cartesian Override:Double. The Atom model will be created if it does not exist.
    /// * wov://root/clrname - for clr properties, e.g.: wov://root/DisplayName (only if the corresponding interface has a clr property named DisplayName)
    /// * wov://propertiesroot/fqn - for properties, .e.g.: wov://propertiesroot/SafeOp.Master1.Max_Velocity_Cartesian Override:Double. The Atom model will be created if it does not exist.
    /// 
    /// The type identifier portion (e.g. ":Double") is optional.
    /// The relative definition "wov://fqn" is part of the varibale substitution used in some places in the project generation scripts.
    /// <code>
    /// <![CDATA[
    /// <actions>
    ///   <setProperty uri="wov://fqn:type" value="..."/> <!-- property -->
    ///   <setProperty uri="/root/clrname" value="..."/>  <!-- uri property -->
    ///   <setProperty uri="propertiesRoot/fqn" value="..."/> <!-- clr property -->
    /// </actions>]]>
    /// </code>
    /// The may be used through the PropertiesRoot member of the INamedDomainObject interface or through the AtomGetPropertyAction/AtomSetPropertyAction actions:
    /// <code>
    /// <![CDATA[
    /// <actions>
    ///   <atomGetProperty export="NewDisplayName" uri="wov://propertiesRoot/DisplayName" /> <!-- get the value of the DisplayName property of this project into the NewDisplayName export variable -->
    ///   <atomSetProperty uri="property:/SafeOp.Master1.Max_Velocity_Cartesian Override" value="3000"/> <!-- set the Max_Velocity_Cartesian on the Safeop.Master1 Atom to 3000 -->
    /// </actions>]]>
    /// </code>
    /// </summary>
    /// <param name="namedDomainModule"></param>
    /// <param name="uri"></param>
    /// <param name="value"></param>
    public static void SetProperty(this INamedDomainObject namedDomainModule,
      Uri uri,
      object value)
    {
      using (var transaction = new OsTrans(namedDomainModule)) // So we won't have to call endupdate for every propertychange on an inserted module
      {
        // A true result means path names an entry under PropertiesRoot; false means it names a CLR
        // property of the interface type.
        string path, type;
        if (ParseWovUri(uri, out path, out type))
        {
          // It is a reference to the PropertiesRoot
          var property = namedDomainModule.PropertiesRoot.GetProperty(path);
          if (property != null)
          {
            // An existing typed value decides the conversion, so the uri's type suffix is ignored
            // whenever the stored type differs from the incoming value's type or no suffix is given.
            if (property.Value != null && (type == null || property.Value.GetType() != value.GetType()))
              property.Value = ConvertValueType(value, property.Value.GetType());
            else
              property.Value = ConvertValueType(value, type ?? "string");
          }
          else
          {
            // A missing property is created here, with the value converted to the suffix type or
            // kept as a string when no suffix is given.
            property = namedDomainModule.PropertiesRoot.SetValue(path, ConvertValueType(value, type ?? "string"));
          }
          // IsCorrectType throws on a null value and on an unknown suffix, so a bad type id fails
          // the whole set after conversion.
          if (!IsCorrectType(property.Value, type))
          {
            LogHelper.WriteWarning("Set property with unexpected type!");
          }
        }
        else
        {
          // This is a standard PropertyInfo -- we have no idea about types here :()
          var pi = namedDomainModule.InterfaceType.Property(path);
          // The path is passed as the parameter name, so the exception names the property that was
          // not found.
          if (pi == null) throw new ArgumentException("Property not found.", path);
          pi.SetValue(namedDomainModule, ConvertValueType(value, pi.PropertyType));
        }
        // Without EndUpdate the pending changes of the transaction are not committed when it is
        // disposed.
        transaction.EndUpdate();
      }
    }

    /// <summary>
    /// Returns the value of a property by uri. See <see cref="SetProperty"/> for valid URI definitions.
    /// </summary>
    /// <param name="namedDomainModule"></param>
    /// <param name="uri"></param>
    /// <returns></returns>
    public static object GetProperty(this INamedDomainObject namedDomainModule,
      Uri uri)
    {
      string path, type;
      if (ParseWovUri(uri, out path, out type))
      {
        var property = namedDomainModule.PropertiesRoot.GetProperty(path);
        if (property == null) throw new ArgumentException("Property not found.", path);
        // The type suffix only triggers a warning here; the value is returned unconverted.
        if (!IsCorrectType(property.Value, type))
        {
          LogHelper.WriteWarning("Set property with unexpected type!");
        }
        return property.Value;
      }
      var pi = namedDomainModule.InterfaceType.Property(path);
      if (pi == null) throw new ArgumentException("Property not found.", path);
      return pi.GetValue(namedDomainModule);
    }

    internal static bool ParseWovUri(Uri uri, out string path, out string type)
    {
      // Any scheme other than "wov" is rejected before the path is examined.
      if (uri.Scheme != "wov")
        throw new ArgumentException("Unknown uri scheme!", "uri");
      type = null;
      path = uri.LocalPath;
      int typeSplit;
      // LastIndexOf splits off only the final colon, e.g. "/propertiesroot/A.B:Double" gives path
      // "/propertiesroot/A.B" and type "Double"; a colon inside the name stays in the path.
      if ((typeSplit = path.LastIndexOf(':')) != -1)
      {
        type = path.Substring(typeSplit + 1);
        path = path.Substring(0, typeSplit);
      }
      // Both prefixes are compared case-insensitively, so "/Root/" and "/PropertiesRoot/" match as
      // well.
      if (path.StartsWith("/root/", StringComparison.InvariantCultureIgnoreCase))
      {
        path = path.Substring("/root/".Length);
        return false;
      }
      if (path.StartsWith("/propertiesroot/", StringComparison.InvariantCultureIgnoreCase))
      {
        path = path.Substring("/propertiesroot/".Length);
        return true;
      }
      path = path.TrimStart('/');
      // For the relative form, a remaining slash after the first character counts as a
      // PropertiesRoot path; a plain name such as "A.B" returns false and is treated as a CLR
      // property.
      return path.IndexOf('/') > 0;
    }

    internal static object ConvertValueType(object value, Type type)
    {
      // Invariant culture keeps "1.5" parsing the same on every machine locale.
      return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    internal static object ConvertValueType(object value, string typeId)
    {
      // typeId must not be null; callers substitute "string" first.
      switch (typeId.ToLowerInvariant())
      {
        case "string":
          return Convert.ToString(value, CultureInfo.InvariantCulture);
        case "bool":
        case "boolean":
          return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        case "integer":
        case "int":
        case "int32":
          return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        case "double":
          return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        default:
          // Only string, bool, int and double are supported; any other id throws instead of
          // falling back to a string.
          throw new InvalidCastException("Unknown typeId: " + typeId);
      }
    }

    internal static bool IsCorrectType([NotNull] object value, string typeId)
    {
      // A null value is rejected even when typeId is null.
      if (value == null) throw new ArgumentNullException("value");
      // No type suffix means any value type is accepted.
      if (typeId == null) return true;
      var vt = value.GetType();
      switch (typeId.ToLowerInvariant())
      {
        case "string":
          return vt == typeof(string);
        case "bool":
        case "boolean":
          return vt == typeof(bool);
        case "integer":
        case "int":
        case "int32":
          // Only an exact int matches; a double holding a whole number is reported as wrong.
          return vt == typeof(int);
        case "double":
          return vt == typeof(double);
        default:
          throw new InvalidOperationException("Unknown typeId: " + typeId);
      }
    }
  }
}
