/*
 * Stores translated strings by key and culture in a two-level dictionary. Add rejects a second
 * value for the same key and culture with InvalidOperationException. GetString returns the key
 * itself when either the key or the exact culture is missing, e.g. "Title" asked in de-DE when
 * only en-US was added returns "Title".
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelneVel.Templates
{
    internal class KxrDictionary
    {
        #region Fields

        /// <summary>
        /// The outer key is the resource key and the inner key the culture; cultures must match
        /// exactly, and no parent culture is tried.
        /// </summary>
        private readonly Dictionary<string, Dictionary<CultureInfo, string>> resources = new Dictionary<string, Dictionary<CultureInfo, string>>();

        #endregion

        #region Public Methods and Operators

        public void Add(string key, CultureInfo cultureInfo, string value)
        {
            Dictionary<CultureInfo, string> cultureDict;
            if (!resources.TryGetValue(key, out cultureDict))
            {
                cultureDict = new Dictionary<CultureInfo, string>();
                resources[key] = cultureDict;
            }

            if (cultureDict.ContainsKey(cultureInfo))
            {
                throw new InvalidOperationException($"The resource (key:{key} ) for the culture {cultureInfo.Name} already exist");
            }

            cultureDict[cultureInfo] = value;
        }

        public string GetString(string key, CultureInfo culture)
        {
            Dictionary<CultureInfo, string> cultureDict;
            string resource;
            if (resources.TryGetValue(key, out cultureDict) && cultureDict.TryGetValue(culture, out resource))
            {
                return resource;
            }

            return key;
        }

        #endregion
    }
}
