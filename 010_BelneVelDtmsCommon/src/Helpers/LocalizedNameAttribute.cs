/*
 * Holds an assembly name, a resource set name, a format string and one or more resource keys.
 * GetString looks up each key through a ResourceManager or a lookup delegate and fills the texts
 * it finds into the format string.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace BelneVel.Dtms.Common.Helpers
{
    public class LocalizedNameAttribute : Attribute
    {
        private readonly string formatString;
        private readonly string[] resourceKeys;

        /// <summary>
        /// With "{0}" as the format, the result is just the single looked-up text.
        /// </summary>
        public LocalizedNameAttribute(string assemblyname, string resourceSetName, string resourceKey)
            : this(assemblyname, resourceSetName, "{0}", resourceKey)
        {
        }

        public LocalizedNameAttribute(string assemblyname, string resourceSetName, string formatString, params string[] resourceKeys)
        {
            Assemblyname = assemblyname;
            ResourceSetName = resourceSetName;
            this.formatString = formatString;
            this.resourceKeys = resourceKeys;
        }

        public String Assemblyname { get; set; }

        public String ResourceSetName { get; set; }

        public string GetString(ResourceManager rm)
        {
            return GetString(rm.GetString);
        }

        public string GetString(Func<string, string> getText)
        {
            var resourceStrings = new List<string>();
            foreach (var resourceKey in resourceKeys)
            {
                var text = getText(resourceKey);
                // Missing or empty texts are dropped, so later texts move to lower placeholders.
                // With format "{0} ({1})" and the first key missing, the second text fills {0},
                // and string.Format throws FormatException because {1} has no argument.
                if (!string.IsNullOrEmpty(text))
                {
                    resourceStrings.Add(text);
                }
            }

            if (resourceStrings.Count == 0)
            {
                // Returns null when no key gives any text, rather than a formatted empty string.
                return null;
            }

            return string.Format(formatString, resourceStrings.ToArray());
        }
    }
}
