/*
 * Converts struct values to and from an IPropertiesNode tree by reflection. SaveTypeValue walks a
 * type's writable public properties, storing primitives and strings as tagged values, enums as
 * their names and nested structs as child nodes, then stamps the node with IsStruct and the type's
 * full name. GetType reads that Type entry back, and RestoreType fills a default instance from
 * matching tagged properties and child nodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.Model
{
  public class StructConverter
  {
    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns></returns>
    public static Type GetType([NotNull] IPropertiesNode node)
    {
      if (node == null)
      {
        throw new ArgumentNullException("node");
      }

      if ( ! node.ContainsMetaData("Type"))
      {
        throw new ArgumentException("No Type data found in node " + node);
      }
      // A Type entry whose value is null yields a null type rather than an exception, unlike a
      // missing entry.
      var typeName = node.GetMetaDataValue<string>("Type");
      if (typeName == null)
      {
        return null;
      }
      var type = Type.GetType(typeName);

      if (type == null)
      {
        // Names saved without an assembly are tried in the current assembly and mscorlib first,
        // then in BelneVel.Atoms, then in BelneVel.MadaConfiguration.
        type = Type.GetType(typeName + ", BelneVel.Atoms") ?? Type.GetType(typeName + ", BelneVel.MadaConfiguration");
        if (type == null)
        {
          throw new InvalidDataException("Could resolve type " + typeName);
        }
      }
      return type;
    }

    /// <summary>
    /// Restores the type.
    /// </summary>
    /// <param name="rootNode">The root node.</param>
    /// <returns></returns>
    public static object RestoreType(IPropertiesNode rootNode)
    {
      // The node's own Type metadata picks the target type, so the node must carry that entry, as
      // SaveTypeValue writes it.
      return RestoreType(GetType(rootNode), rootNode);
    }

    /// <summary>
    /// Restores the type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="rootNode">The root node.</param>
    /// <returns></returns>
    public static T RestoreType<T>(IPropertiesNode rootNode)
    {      
      return (T)RestoreType(GetType(rootNode), rootNode);
    }

    /// <summary>
    /// Restores the type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="rootNode">The root node.</param>
    /// <returns></returns>
    public static object RestoreType(Type type, IPropertiesNode rootNode)
    {
      // Reference types are not rebuilt and come back as null.
      if (!type.IsValueType)
      {
        return null;
      }
      // The instance is boxed, so PropertyInfo.SetValue below writes into this one box; setting
      // members on an unboxed copy would be lost.
      var result = Activator.CreateInstance(type);
      var properties = GetProperties(type);
      var node = rootNode;
      if (node == null)
      {
        return Activator.CreateInstance(type);
      }
      foreach (var property in node.Properties)
      {
        // Only properties whose IsStructMember tag names a public property of the type are
        // applied; others are ignored.
        var memberName = property.GetMetaDataValue<string>("IsStructMember");
        if (memberName != null)
          if (properties.ContainsKey(memberName))
          {
            var propertyInfo = properties[memberName];
            if (propertyInfo.PropertyType.IsEnum)
            {
              // Enums are stored as their member names, so the stored text is parsed back; text
              // that names no member makes Enum.Parse throw.
              var enumValue = Enum.Parse(propertyInfo.PropertyType, property.Value.ToString());
              propertyInfo.SetValue(result, enumValue, null);
            }
            else
            {
              propertyInfo.SetValue(result, property.Value, null);
            }
          }
      }

      foreach (var propertyNode in node.Nodes)
      {
        // Child nodes are matched by their Description to a property name and restored recursively
        // with that property's type.
        var memberName = propertyNode.Description;
        if (memberName != null)
          if (properties.ContainsKey(memberName))
          {
            var propertyInfo = properties[memberName];
            var structValue = RestoreType(propertyInfo.PropertyType, propertyNode);
            propertyInfo.SetValue(result, structValue, null);
          }
      }
      return Convert.ChangeType(result, type);
    }

    /// <summary>
    /// Saves the type value.
    /// </summary>
    /// <param name="rootNode">The root node.</param>
    /// <param name="value">The value.</param>
    public static void SaveTypeValue([NotNull] IPropertiesNode rootNode, [NotNull] object value)
    {
      // The type comes from the node's Type metadata, so GetType throws when the node lacks it.
      SaveTypeValue(GetType(rootNode), rootNode, value);
    }

    /// <summary>
    ///   Saves the type value.
    /// </summary>
    /// <param name="rootNode">The root node.</param>
    /// <param name="value">The value.</param>
    public static void SaveTypeValue<T>([NotNull] IPropertiesNode rootNode, T value) where T : struct
    {
      SaveTypeValue(typeof (T), rootNode, value);
    }

    /// <summary>
    /// Saves the type value.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="rootNode">The root node.</param>
    /// <param name="value">The value.</param>
    /// <exception cref="System.NotSupportedException">The type is not supported</exception>
    public static void SaveTypeValue(Type type, IPropertiesNode rootNode, object value)
    {
      var properties = type.GetProperties();

      foreach (var property in properties)
      {
        if (property.CanWrite)
        {
          var val = property.GetValue(value, null);
          // Primitives and strings are written directly and tagged with the member name, which
          // RestoreType uses to match them.
          if (property.PropertyType.IsPrimitive || property.PropertyType == typeof(string))
          {
            var descr = rootNode.SetValue(property.Name, val);
            if (descr != null)
              descr.SetMetaDataValue("IsStructMember", property.Name);
          }
          else if (property.PropertyType.IsEnum)
          {
            var descr = rootNode.SetValue(property.Name, val.ToString());
            if (descr != null)
            {
              descr.SetMetaDataValue("IsStructMember", property.Name);
              descr.SetMetaDataValue("Type", type.FullName);
            }
          }
          else if (property.PropertyType.IsValueType && property.PropertyType != type)
          {
              var node = rootNode.CreateNode(property.Name);
              SaveTypeValue(property.PropertyType, node, val);

              if (node != null)
              {
                node.SetMetaDataValue("IsStructMember", property.Name);
                node.SetMetaDataValue("IsStruct", true);
                node.SetMetaDataValue("Type", type.FullName);
              }            
          }
          else
          {
            throw new NotSupportedException("The type is not supported");
          }
        }
      }
     
      // The root is stamped last with the full type name; because that name carries no assembly,
      // GetType falls back to the known assembly names when reading it.
      rootNode.SetMetaDataValue("IsStruct", true);
      rootNode.SetMetaDataValue("Type", type.FullName);
    }

    /// <summary>
    /// Keys are property names; a type with two public properties of one name, such as two
    /// indexers, makes ToDictionary throw.
    /// </summary>
    private static IDictionary<string, PropertyInfo> GetProperties(Type type)
    {
      return type.GetProperties().ToDictionary(pi => pi.Name);
    }
  }
}
