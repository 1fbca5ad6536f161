using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.Trace.Config.util
{
    /// <summary>
    /// Reads the instance selector of trace module names: "Module#2" or "Module#[2]" names
    /// instance (axis) 2 of the module, "Module#[1-6]" or "Module#[1,3]" names several.
    /// </summary>
    public static class Utilities
    {
        private static readonly Regex InstanceSelector = new Regex(@"#\[?([0-9,\-\s]+)\]?$");

        /// <summary>
        /// Gets the axis id of a module name with one instance, e.g. 2 for "Ax#2" or "Ax#[2]".
        /// </summary>
        /// <param name="moduleName">The module name.</param>
        /// <param name="axisId">The axis id, or -1 when the name selects no single instance.</param>
        /// <returns>Whether the name selects one instance.</returns>
        public static bool TryGetAxisIDFromModuleName(string moduleName, out int axisId)
        {
            List<int> axes = GetAxes(moduleName);
            axisId = axes.Count == 1 ? axes[0] : -1;
            return axes.Count == 1;
        }

        /// <summary>
        /// Gets the instances (axes) a module name selects, in order; empty without a selector.
        /// </summary>
        /// <param name="moduleName">The module name.</param>
        /// <returns>The instances.</returns>
        public static List<int> GetAxes(string moduleName)
        {
            var axes = new List<int>();
            if (string.IsNullOrEmpty(moduleName))
            {
                return axes;
            }

            Match match = InstanceSelector.Match(moduleName);
            if (!match.Success)
            {
                return axes;
            }

            foreach (string part in match.Groups[1].Value.Split(','))
            {
                string[] range = part.Split('-');
                if (range.Length == 1 && int.TryParse(range[0].Trim(), out int single))
                {
                    axes.Add(single);
                }
                else if (range.Length == 2 && int.TryParse(range[0].Trim(), out int first) && int.TryParse(range[1].Trim(), out int last))
                {
                    for (int axis = first; axis <= last; axis++)
                    {
                        axes.Add(axis);
                    }
                }
            }

            return axes.Distinct().OrderBy(a => a).ToList();
        }
    }
}
