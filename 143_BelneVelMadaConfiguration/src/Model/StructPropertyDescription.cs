using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Tracing;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.Model
{
  /// <summary>
  ///   Class StructPropertyDescription.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  internal class StructPropertyDescription<T> : IProperty<T>
    where T : struct
  {
    private readonly IAccessRightsManager accessRightsManager;

    /// <summary>
    ///   Initializes a new instance of the <see cref="StructPropertyDescription{T}" /> class.
    /// </summary>
    /// <param name="domainObject">The domain object.</param>
    /// <param name="accessRightsManager">The access rights manager.</param>
    /// <param name="path">The path.</param>
    public StructPropertyDescription(INamedDomainObject domainObject, IAccessRightsManager accessRightsManager,
                                     string path)
    {
      this.accessRightsManager = accessRightsManager;
      DomainObject = domainObject;
      Path = path;
    }

    /// <summary>
    ///   Gets a value indicating whether this instance exists.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance exists; otherwise, <c>false</c>.
    /// </value>
    public bool Exists
    {
      get
      {
        // A struct value is stored as a node and a simple value as a property, so either one at
        // Path counts as existing.
        return DomainObject.PropertiesRoot.ContainsNode(Path) ||
               DomainObject.PropertiesRoot.ContainsProperty(Path);
      }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="StructPropertyDescription{T}"/> is expandable.
    /// </summary>
    /// <value><c>true</c> if expandable; otherwise, <c>false</c>.</value>
    [Obsolete("Use Not(IsVisible) of chield elements instead.")]
    public bool IsExpandable { get { return true; } }

    /// <summary>
    /// Gets a value indicating whether this <see cref="StructPropertyDescription{T}"/> is restorable.
    /// </summary>
    /// <value><c>true</c> if restorable; otherwise, <c>false</c>.</value>
    public bool IsRestorable
    {
      get { return accessRightsManager.IsRestorable(DomainObject); }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="StructPropertyDescription{T}"/> is visible.
    /// </summary>
    /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
    public bool IsVisible
    {
      get { return accessRightsManager.IsVisible(DomainObject); }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="StructPropertyDescription{T}"/> is writeable.
    /// </summary>
    /// <value><c>true</c> if writeable; otherwise, <c>false</c>.</value>
    public bool IsWriteable
    {
      get { return accessRightsManager.IsWritable(DomainObject); }
    }

    /// <summary>
    ///   Gets the name.
    /// </summary>
    /// <value>
    ///   The name.
    /// </value>
    public string Name
    {
      get { return Path; }
    }

    /// <summary>
    ///   Gets or sets the value.
    /// </summary>
    /// <value>
    ///   The value.
    /// </value>
    public T Value
    {
      get
      {
        var type = typeof(T);
        // Types from BelneVel namespaces are rebuilt member by member from the tree; all other
        // types are read straight from Path.
        return type.Namespace != null && type.Namespace.StartsWith("BelneVel")                 
                 ? (T)RestoreType(type, Path)
                 : DomainObject.PropertiesRoot.GetValue<T>(Path);
      }

      set { SetValueInternal(value); }
    }

    /// <summary>
    /// Gets or sets the path.
    /// </summary>
    /// <value>The path.</value>
    public string Path { get; set; }
    
    /// <summary>
    /// Adds the meta data.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    public void AddMetaData(string key, object value)
    {
      var propertyNode = DomainObject.PropertiesRoot.GetNode(Path);
      if (propertyNode != null)
      {
        propertyNode.SetMetaDataValue(key, value);
        return;
      }

      var property = DomainObject.PropertiesRoot.GetProperty(Path);
      if (property != null)
      {
        property.SetMetaDataValue(key, value);        
      }
    }
    
    /// <summary>
    /// Removes this instance.
    /// </summary>
    public void Remove()
    {
      // Only a node at Path is removed; a plain property stored at Path stays in place.
      if (! Exists)
      {
        return;
      }

      var propertyNode = DomainObject.PropertiesRoot.GetNode(Path);
      if (propertyNode != null)
        propertyNode.Remove();
    }

    /// <summary>
    /// Determines whether is allowed to write the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <exception cref="System.ArgumentNullException">context</exception>
    public bool IsAllowedToWrite([NotNull] IEnvironmentContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }

      // During a restore from a controller back to the model, writing needs the restorable right;
      // in every other environment it is always allowed.
      return context.EnvironmentInfo != EnvironmentInfo.WoVBackToModel &&
             context.EnvironmentInfo != EnvironmentInfo.KrcBackToModel ||
             IsRestorable;
    }

    /// <summary>
    ///   Sets the value and the access rights
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="value">The value.</param>
    /// <param name="accessRightEntries">The access right entries.</param>
    /// <returns><c>true</c> if property was written.</returns>
    public bool SetValueAndAccessRights(IEnvironmentContext context, T value,
                                        IList<AccessRightEntry> accessRightEntries)
    {
      // The access rights are applied even when the value is unchanged or refused, and the value's
      // result is returned.
      var result = SetValue(context, value);

      SetAccessRights(context, accessRightEntries);

      return result;
    }

    /// <summary>
    ///   Sets the access rights.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="accessRightEntries">The access right entries.</param>
    public void SetAccessRights(IEnvironmentContext context, IList<AccessRightEntry> accessRightEntries)
    {
      foreach (var accessRightEntry in accessRightEntries)
      {
        SetAccessRight(context, accessRightEntry.ToolGuid, accessRightEntry.AccessRightsToReset,
                       accessRightEntry.AccessRightsToSet);
      }
    }

    /// <summary>
    /// Sets the access right.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="toolGuid">The tool unique identifier.</param>
    /// <param name="accessRightsToReset">The access rights to reset.</param>
    /// <param name="accessRightsToSet">The access rights to set.</param>
    public void SetAccessRight(IEnvironmentContext context, Guid toolGuid, AccessRights accessRightsToReset, 
                               AccessRights accessRightsToSet)
    {
      // Access rights are only changed with no context, an invalid one, or the WorkVisual
      // environment; in other environments the call does nothing.
      if (context == null || context.EnvironmentInfo == EnvironmentInfo.Invalid ||
          context.EnvironmentInfo == EnvironmentInfo.WorkVisual)
      {

        // The most specific target wins: a property at Path, then a node at Path, and only then
        // the whole domain object.
        var propertyDescription = DomainObject.PropertiesRoot.GetProperty(Path);
        if (propertyDescription != null)
        {
          accessRightsManager.SetAccessRightsForTool(propertyDescription, toolGuid, accessRightsToReset,
                                                     accessRightsToSet);
          return;
        }

        var node = DomainObject.PropertiesRoot.GetNode(Path);
        if (node != null)
        {
          accessRightsManager.SetAccessRightsForTool(node, toolGuid, accessRightsToReset, accessRightsToSet);
          return;
        }

        accessRightsManager.SetAccessRightsForTool(DomainObject, toolGuid, accessRightsToReset, accessRightsToSet);
      }
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if property was written.</returns>
    public bool SetValue(IEnvironmentContext context, T value)
    {
      if (Exists)
      {
        // An equal value reports false and skips the rights check and the logging.
        if (value.Equals(Value))
        {
          return false;
        }
      }

      // A null context throws here once the value is found to differ.
      var allowedToWrite = IsAllowedToWrite(context);

      if (allowedToWrite)
      {
        SetValueInternal(value);

        if (context.EnvironmentInfo == EnvironmentInfo.KrcBackToModel ||
            context.EnvironmentInfo == EnvironmentInfo.WoVBackToModel)
        {
          MadaLogger.Debug("Property {0} was restored with new value {1}", Name, value);
        }
      }
      else if (context.EnvironmentInfo == EnvironmentInfo.KrcBackToModel ||
               context.EnvironmentInfo == EnvironmentInfo.WoVBackToModel)
      {
        MadaLogger.Debug("Property '{0}' was skipped due to access rights", Name);
      }

      // True means written or allowed to write; a refused restore returns false without throwing.
      return allowedToWrite;
    }

    /// <summary>
    ///   Gets the access rights.
    /// </summary>
    /// <value>
    ///   The access rights.
    /// </value>
    public IEnumerable<IAccessRight> AccessRights
    {
      get
      {
        var property = DomainObject.PropertiesRoot.GetProperty(Path);
        if (property != null)
        {
          return property.AccessRights;
        }
        return DomainObject.PropertiesRoot.GetNode(Path).AccessRights;
      }
    }

    /// <summary>
    /// Gets or sets the domain object.
    /// </summary>
    /// <value>
    /// The domain object.
    /// </value>
    protected INamedDomainObject DomainObject { get; set; }

    /// <summary>
    /// Adds the access right.
    /// </summary>
    /// <param name="accessRight">The access right.</param>
    public void AddAccessRight(IAccessRight accessRight)
    {
      DomainObject.PropertiesRoot.AccessRights.Add(accessRight);
    }

    /// <summary>
    /// Gets the properties.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    private IDictionary<string, PropertyInfo> GetProperties(Type type)
    {
      var dictionary = new Dictionary<string, PropertyInfo>();
      var properties = type.GetProperties();
      foreach (var property in properties)
      {
        // Property names must be unique, otherwise Dictionary.Add throws.
        dictionary.Add(property.Name, property);
      }
      return dictionary;
    }

    /// <summary>
    ///   Restores the type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="path">The path.</param>
    /// <returns></returns>
    /// <exception cref="System.IO.InvalidDataException">Unknown type</exception>
    private object RestoreType(Type type, string path)
    {
      if (type.IsPrimitive || type == typeof (string))
      {
        return DomainObject.PropertiesRoot.GetProperty(path).Value;
      }
      else if (type.IsEnum)
      {
        // Enums are stored as their name text; a missing value falls back to the first declared
        // name, or to the default of the type when there are none.
        var storedValue = DomainObject.PropertiesRoot.GetValue<string>(path);
        if (storedValue == null)
        {
          object result = Activator.CreateInstance(type);
          var possibleValues = Enum.GetNames(type);
          if (possibleValues.Any())
          {
            result = Enum.Parse(type, possibleValues[0]);
          }
          return result;
        }
        else
        {
          if (Enum.IsDefined(type, storedValue))
          {
            return Enum.Parse(type, storedValue);
          }
        }
        // A stored name that is not defined in the enum throws rather than returning a default.
        throw new System.IO.InvalidDataException("Unknown type");
      }
      else if (type.IsValueType)
      {
        var result = Activator.CreateInstance(type);
        var properties = GetProperties(type);
        var node = DomainObject.PropertiesRoot.GetNode(path);
        if (node == null)
        {
          // With no node at the path, a default instance of the struct is returned.
          return Activator.CreateInstance(type);
        }

        foreach (var property in node.Properties)
        {
          // Only entries tagged with IsStructMember are mapped back, by the member name held in
          // that tag; unknown names are ignored.
          if (property.ContainsMetaData("IsStructMember"))
          {
            var memberName = property.GetMetaDataValue<string>("IsStructMember");
            if (memberName != null)
              if (properties.ContainsKey(memberName))
              {
                var propertyInfo = properties[memberName];
                if (propertyInfo.PropertyType.IsEnum)
                {
                  // Enum members go through text, because SaveTypeValue stores them as their name.
                  object enumValue = Enum.Parse(propertyInfo.PropertyType, property.Value.ToString());
                  propertyInfo.SetValue(result, enumValue, null);
                }
                else
                {
                  propertyInfo.SetValue(result, property.Value, null);
                }
              }
          }
        }

        foreach (var propertyNode in node.Nodes)
        {
          if (propertyNode.ContainsMetaData("IsStructMember"))
          {
            var memberName = propertyNode.GetMetaDataValue<string>("IsStructMember");
            if (memberName != null)
              if (properties.ContainsKey(memberName))
              {
                var propertyInfo = properties[memberName];
                // Nested structs sit under "path/member", the same layout SaveTypeValue writes.
                var structValue = RestoreType(propertyInfo.PropertyType,
                                              string.Format("{0}/{1}", path, memberName));
                propertyInfo.SetValue(result, structValue, null);
              }
          }
        }
        return Convert.ChangeType(result, type);
      }

      // Reference types other than string give null.
      return null;
    }

    /// <summary>
    ///   Saves the type value.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="path">The path.</param>
    /// <param name="value">The value.</param>
    /// <exception cref="System.NotSupportedException">The type is not supported</exception>
    private void SaveTypeValue(Type type, string path, string name, object value)
    {
      if (type.IsPrimitive)
      {
        DomainObject.PropertiesRoot.SetValue(path, value);
        return;
      }
    
      if (type.IsEnum)
      {
        DomainObject.PropertiesRoot.SetValue(path, value.ToString());
        var property = DomainObject.PropertiesRoot.GetProperty(path);
        if (property != null)
        {
          property.SetMetaDataValue("IsEnum", name);
        }
        return;
      }

      // Struct members are written one by one below path, each tagged with IsStructMember so
      // RestoreType can map it back.
      var properties = type.GetProperties();
      var metaData = new List<PropertyInfo>();
      foreach (var property in properties)
      {
        var propertyPath = string.Format("{0}/{1}", path, property.Name);
        // Read-only primitive or string members are skipped and are not stored.
        if (property.PropertyType.IsPrimitive || property.PropertyType == typeof (string))
        {
          if (property.CanWrite)
          {
            object val = property.GetValue(value, null);

            DomainObject.PropertiesRoot.SetValue(propertyPath, val);
            DomainObject.PropertiesRoot.GetProperty(propertyPath).SetMetaDataValue("IsStructMember", property.Name);
          }
        }
        else if (property.PropertyType.IsEnum)
        {
          object val = property.GetValue(value, null);
          SaveTypeValue(property.PropertyType, propertyPath, property.Name, val);
          var descr = DomainObject.PropertiesRoot.GetProperty(propertyPath);
          if (descr != null)
          {
            descr.SetMetaDataValue("IsStructMember", property.Name);
            descr.SetMetaDataValue("Type", type.FullName);
          }
        }
        else if (property.PropertyType.IsValueType && property.PropertyType != type)
        {
            object val = property.GetValue(value, null);
            SaveTypeValue(property.PropertyType, propertyPath, property.Name, val);
            var descr = DomainObject.PropertiesRoot.GetNode(propertyPath);
            if (descr != null)
            {
              descr.SetMetaDataValue("IsStructMember", property.Name);
              descr.SetMetaDataValue("IsStruct", true);
              descr.SetMetaDataValue("Type", property.PropertyType.FullName);
            }
        }
        else
        {
          // Any other member type, for example a class, makes the whole save throw.
          throw new NotSupportedException("The type is not supported");
        }
      }

      var node = DomainObject.PropertiesRoot.GetNode(path);
      if (node != null)
      {
        node.SetMetaDataValue("IsStruct", true);
        node.SetMetaDataValue("Type", type.FullName);
      }
    }

    /// <summary>
    ///   Sets the type metadata.
    /// </summary>
    private void SetTypeMetadata()
    {
      // A type already in the metadata is kept, so only the first write records typeof(T).
      if (DomainObject.PropertiesRoot.ContainsProperty(Path))
      {
        var propertyDescription = DomainObject.PropertiesRoot.GetProperty(Path);
        if (propertyDescription != null)
        {
          if (propertyDescription.ContainsMetaData("Type"))
          {
            return;
          }
          propertyDescription.SetMetaDataValue("Type", typeof (T).FullName);
          return;
        }
      }

      if (DomainObject.PropertiesRoot.ContainsNode(Path))
      {
        var node = DomainObject.PropertiesRoot.GetNode(Path);
        if (node != null)
        {
          if (node.ContainsMetaData("Type"))
          {
            return;
          }
          node.SetMetaDataValue("Type", typeof (T).FullName);
        }
      }
    }

    /// <summary>
    ///   Sets the value internal.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetValueInternal(T value)
    {
      var type = typeof (T);
      if (type.Namespace != null && type.Namespace.StartsWith("BelneVel"))
      {
        // The struct members and type metadata are written inside one OsTrans on the domain
        // object.
        using (var transaction = new OsTrans(DomainObject))
        {
          SaveTypeValue(type, Path, Path, value);
          SetTypeMetadata();
          transaction.EndUpdate();
        }
      }
      else
      {
        DomainObject.PropertiesRoot.SetValue(Path, value);
        SetTypeMetadata();
      }
    }
  }
}
