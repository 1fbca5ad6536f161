/*
 * Reads and writes property descriptions in a tree of IPropertiesNode objects addressed by paths
 * using either slash style. Most path-taking methods first normalize the path and split it on the
 * platform separator. They treat the last segment as the property name and the earlier segments as
 * child node names, walked down from the given node. SetValue combines ContainsProperty,
 * GetProperty and CreateProperty to set, overwrite or remove a value. CreateProperty builds
 * missing nodes and properties through the object store that GetService finds from the node's
 * root.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore;
using BelneVel.Atoms.Extensions;

namespace BelneVel.Atoms.KinematicMachine
{
  internal class NodeHelpers
  {
    internal static string NormalizePath(string path)
    {
      // Both separator styles become the platform separator and outer separators are trimmed. For
      // example, "/Axis/Limits/Max/" becomes Axis, Limits and Max joined by that separator.
      // Doubled inner separators remain and give an empty segment when split.
      path = path.Replace('/', System.IO.Path.DirectorySeparatorChar);
      path = path.Replace('\\', System.IO.Path.DirectorySeparatorChar);
      path = path.Trim(System.IO.Path.DirectorySeparatorChar);
      return path;
    }

    public static IPropertyDescription SetValue(IPropertiesNode node, string path, object value)
    {
      IPropertyDescription propDesc = null;
      // A null value removes an existing property, or does nothing and returns null when none
      // exists; a non-null value overwrites or creates the property.
      if (NodeHelpers.ContainsProperty(node, path))
      {
        propDesc = NodeHelpers.GetProperty(node, path);
        if (value == null)
        {
          propDesc.Remove();
        }
        else
        {
          propDesc.Value = value;
        }
      }
      else if (value != null)
      {
        propDesc = NodeHelpers.CreateProperty(node, path, value);
      }
      return propDesc;
    }

    public static T GetService<T>(IDomainObject domainObject) where T : class
    {
      IComposite comp = domainObject as IComposite;
      IObjectStore os = null;
      if (comp != null)
      {
        // The store comes from the root's ObjectManager. The result is null when the object is not
        // a composite or the manager is not an IObjectStore.
        os = comp.Root.ObjectManager as IObjectStore;
      }
      if (os != null)
      {
        // Asking for IObjectStore returns the store itself instead of doing a service lookup.
        if (typeof(T) != typeof(IObjectStore))
        {
          return os.GetService<T>();
        }
        else
        {
          return (T)os;
        }
      }
      return null;
    }

    public static IPropertyDescription CreateProperty(IPropertiesNode node, string propertyPath, object value)
    {
      IObjectStore os = NodeHelpers.GetService<IObjectStore>(node);
      propertyPath = NodeHelpers.NormalizePath(propertyPath);
      List<string> nodePath = propertyPath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
      string propName = nodePath.Last();
      nodePath.RemoveAt(nodePath.Count - 1);
      // Missing child nodes are created by the store, and the walk continues from the node that
      // Nodes.Add returns. For "Axis/Limits/Max", Axis and Limits are ensured, then Max is handled
      // under Limits.
      foreach (string nodeName in nodePath)
      {
        node = node.Nodes.Contains(nodeName) ?
            node.Nodes[nodeName] :
            node.Nodes.Add(os.CreateDomainObject<IPropertiesNode>(nodeName));
      }
      IPropertyDescription propDesc = null;
      // An existing property of that name has its value overwritten, so no second one is added.
      if (node.Properties.Contains(propName))
      {
        propDesc = node.Properties[propName];
        propDesc.Value = value;
      }
      else
      {
        propDesc = os.CreateDomainObject<IPropertyDescription>(propName);
        propDesc.Value = value;
        node.Properties.Add(propDesc);
      }
      return propDesc;
    }

    internal static IPropertiesNode GetPropertiesNode(IPropertiesNode node, string nodePath)
    {
      // Looks up a direct child only; the name is not split, so it must be a single segment.
      return node.Nodes[nodePath];
    }

    internal static T GetValue<T>(IPropertiesNode node, string path)
    {
      // Returns default(T) when the property is absent; a stored value of another type makes the
      // cast throw InvalidCastException.
      if (!NodeHelpers.ContainsProperty(node, path))
      {
        return default(T);
      }
      return (T)NodeHelpers.GetProperty(node, path).Value;
    }


    internal static bool ContainsNode(IPropertiesNode node, string nodePath)
    {
      nodePath = NormalizePath(nodePath);

      List<string> nodeNames = nodePath.Split(System.IO.Path.DirectorySeparatorChar).ToList();

      IPropertiesNode subNode = node;
      // True only if every segment exists in turn below the given node.
      foreach (string name in nodeNames)
      {
        if (!subNode.Nodes.Contains(name))
        {
          return false;
        }
        subNode = subNode.Nodes[name];
      }
      return true;
    }

    internal static IPropertyDescription GetProperty(IPropertiesNode node, string propertyPath)
    {
      propertyPath = NormalizePath(propertyPath);

      List<string> nodePath = propertyPath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
      string propName = nodePath.Last();
      nodePath.RemoveAt(nodePath.Count - 1);

      foreach (string nodeName in nodePath)
      {
        if (node == null)
        {
          return null;
        }
        else
        {
          if (!NodeHelpers.ContainsNode(node, nodeName))
          {
            return null;
          }
          else
          {
            node = NodeHelpers.GetPropertiesNode(node, nodeName);
          }
        }
      }
      if (node != null && node.Properties.Contains(propName))
      {
        return node.Properties[propName];
      }
      return null;
    }

    internal static bool ContainsProperty(IPropertiesNode node, string propertyPath)
    {
      propertyPath = NormalizePath(propertyPath);

      List<string> nodePath = propertyPath.Split(System.IO.Path.DirectorySeparatorChar).ToList();
      string propName = nodePath.Last();
      nodePath.RemoveAt(nodePath.Count - 1);

      foreach (string nodeName in nodePath)
      {
        // Stops with false at the first missing node; a one-segment path checks the given node's
        // own properties.
        if (!node.Nodes.Contains(nodeName))
        {
          return false;
        }
        node = node.Nodes[nodeName];
      }
      return node.Properties.Contains(propName);
    }
  }
}
