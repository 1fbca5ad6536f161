using System;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Algorithms.UniqueName
{
    /// <summary>
    /// Produces a name made of a prefix and the smallest free positive number.
    /// </summary>
    public class UniqueName
    {
        /// <summary>
        ///     Nimmt startString und hängt die kleinste noch nicht verwendete Nummer ab 1 an
        /// </summary>
        /// <param name="usedNames">Die bereits existierenden Namen, die bei der Generierung beachtet werden müssen</param>
        /// <param name="startString">Der String, der an erster Stelle kommen muss</param>
        public static string GetUniqueName(List<String> usedNames, string startString)
        {
            // Numbering starts at 1 and the loop has no upper bound. For example, with used names
            // {"Axis1","Axis2"} and prefix "Axis" the result is "Axis3". A gap is filled first:
            // {"Axis2"} gives "Axis1". The comparison is case-sensitive, and a null prefix yields
            // plain numbers.
            for (int number = 1; ; ++number)
            {
                string result = startString + number;
                if (!usedNames.Contains(result))
                {
                    return result;
                }
            }
        }
    }
}
