namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A list box of the logic inline forms: its entries by their text.
    /// </summary>
    public class LogicListBox : Dictionary<string, LogicListBoxItem>
    {
        /// <summary>
        /// Gets the entry with the given text, or null.
        /// </summary>
        /// <param name="value">The entry's text.</param>
        /// <returns>The entry or null.</returns>
        public LogicListBoxItem Element(string value)
        {
            LogicListBoxItem item;
            return value != null && this.TryGetValue(value, out item) ? item : null;
        }

        /// <summary>
        /// The entries offered in a program (text -> text): entries denied for a program whose name
        /// contains one of their denied names, case-insensitively, are left out.
        /// </summary>
        /// <param name="programName">Name of the program (module file name without extension).</param>
        /// <returns>The entries to show.</returns>
        public Dictionary<string, string> ValueDictionary(string programName)
        {
            var values = new Dictionary<string, string>();
            char[] splitChar = { ',', ';', ' ' };
            foreach (LogicListBoxItem item in this.Values)
            {
                bool denied = false;
                if (!string.IsNullOrEmpty(programName) && !string.IsNullOrEmpty(item.DeniedString))
                {
                    foreach (string s in item.DeniedString.Split(splitChar, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (programName.IndexOf(s, StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            denied = true;
                            break;
                        }
                    }
                }

                if (!denied)
                {
                    values.Add(item.Element, item.Element);
                }
            }

            return values;
        }
    }
}
