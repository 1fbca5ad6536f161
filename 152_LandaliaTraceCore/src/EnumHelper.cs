using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Landalia.Trace.Core;

/// <summary>
/// Hilfsklasse, um DisplayAttribute-Attribute aus Enum-Elementen auszulesen. 
/// </summary>
public static class EnumHelper
{
    /// <summary>
    /// Liest den Anzeigenamen aus einem Enum-Element.
    /// </summary>
    /// <param name="enumVale">Element, dessen Anzeigename ausgelesen wird</param>
    /// <returns>Anzeigename eines Enum-Elements</returns>
    public static string GetDisplayName(Enum enumVale )
    {
        // First() throws if the value is not a declared member (for example a combined flag
        // value), and GetName() is called on the attribute, so every member must carry a
        // DisplayAttribute.
        return enumVale.GetType()
                        .GetMember(enumVale.ToString())
                        .First()
                        .GetCustomAttribute<DisplayAttribute>()
                         .GetName();
    }

    /// <summary>
    /// Gibt eine Aufzählung der Anzeigenamen eines Enum-Stammelements zurück.
    /// </summary>
    /// <typeparam name="T">Enum-Stammelement</typeparam>
    /// <returns>Anzeigenamen</returns>
    public static IEnumerable<string> GetDisplayNames<T>() where T : Enum
    {
        // Display names come out in the order Enum.GetValues returns, which is sorted by the
        // underlying value, not by declaration.
        var values = ((T[])Enum.GetValues(typeof(T)));
        foreach (var v in values)
        {
            yield return GetDisplayName(v);
        }
    }
}
