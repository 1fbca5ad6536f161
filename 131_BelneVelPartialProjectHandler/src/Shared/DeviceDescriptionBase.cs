/*
 * Static XML helpers that read an attribute value, find an element by a backslash-separated path
 * of element names, or remove that element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
namespace BelneVel.PartialProjectHandler.Shared
{
   public class DeviceDescriptionBase
   {
      internal static string GetAttributeValue(XElement element, XName attributeName)
      {
         if (element == null) return null;
         var attribute = element.Attribute(attributeName);
         return attribute != null ? attribute.Value : null;
      }

      [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Explicitly lower case")]
      internal static XElement GetElement(XElement element, string elementPath)
      {
         // The path is split on backslashes, so "A\B" first finds A and then B somewhere beneath
         // it.
         var names = elementPath.Split('\\');
         for (int i = 0; i < names.Length; i++)
         {
            var name = names[i];
            if (element == null)
            {
               return null;
            }
            // Each step searches all descendants, not just direct children, matching the local
            // name case-insensitively and ignoring namespaces; the first match in document order
            // wins, and an unmatched name yields null for the whole path.
            element = element.Descendants().FirstOrDefault(x => String.Equals(x.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
         }
         return element;
      }

      internal static void RemoveElement(XElement rootElement, string elementPath)
      {
         // Does nothing when the path does not resolve.
         var node = GetElement(rootElement, elementPath);
         if (node != null)
         {
            node.Remove();
         }
      }
   }
}
