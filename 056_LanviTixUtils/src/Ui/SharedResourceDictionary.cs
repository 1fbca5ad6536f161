/*
 * Resource dictionary that loads each source URI once; later instances with the same URI merge the
 * first instance instead of loading it again.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace LanviTix.Utils.Ui
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// Static and never pruned, so each first-loaded dictionary stays referenced for the
        /// process lifetime.
        /// </summary>
        static readonly Dictionary<Uri, ResourceDictionary> sharedDictionaries = new Dictionary<Uri, ResourceDictionary>();

        private Uri sourceUri;

        /// <summary>
        /// Hides the base Source, so setting Source through a ResourceDictionary-typed reference
        /// skips this cache.
        /// </summary>
        public new Uri Source
        {
            get { return sourceUri; }
            set
            {
                if (value == null)
                {
                    return;
                }

                sourceUri = value;

                if (!sharedDictionaries.ContainsKey(value))
                {
                    base.Source = value;
                    sharedDictionaries.Add(value, this);
                }
                else
                {
                    MergedDictionaries.Add(sharedDictionaries[value]);
                }
            }
        }
    }
}
