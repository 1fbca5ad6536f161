/*
 * Produces display names for tool frames or base frames, chosen by the tools flag, from variables
 * read through a VariableProvider. When a variable is not initialized, built-in defaults are used
 * instead. The names variable is split into its double-quoted segments. Index 0 maps to a fixed
 * null-frame name, and index n maps to the (n-1)th segment, shown as "Prefix[n]" with ":name"
 * appended when the name is not blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.Krl
{
    public class ToolBaseHelper
    {
        private readonly bool tools;
        private readonly VariableProvider variableProvider;

        public ToolBaseHelper(VariableProvider variableProvider, bool tools)
        {
            this.variableProvider = variableProvider ?? throw new ArgumentNullException(nameof(variableProvider));
            this.tools = tools;
        }

        public int Count
        {
            // Reads MAX_Tool or MAX_Base. If that variable is not initialized, the default is 16
            // for tools and 32 for bases.
            get { return this.GetIntVariable("MAX_" + this.GetPrefix(), this.tools ? 16 : 32); }
        }

        private string NullFrameName
        {
            get { return this.tools ? "Tool[0]" : "Base[0]"; }
        }

        public static string GetExternalToolString(bool external)
        {
            // true gives "#TCP", and false gives "#BASE".
            return external ? "#TCP" : "#BASE";
        }

        public string GetDisplayNameForIndex(int index)
        {
            if (index == 0)
            {
                return this.NullFrameName;
            }

            // The names are re-read and re-parsed on every call. An index beyond the number of
            // parsed names, or a negative index, throws ArgumentOutOfRangeException.
            var name = this.GetNamesFromKrl().ToList()[index - 1];
            name = this.GetDisplayNameFormName(name, index);
            return name;
        }

        public IEnumerable<string> GetDisplayNames()
        {
            yield return this.NullFrameName;
            var names = this.GetNamesFromKrl().ToList();
            for (var i = 0; i < names.Count; i++)
            {
                var name = this.GetDisplayNameFormName(names[i], i + 1);
                yield return name;
            }
        }

        private string GetDefaultNames()
        {
            // Produces Count quoted blanks. With Count 3, that is three single-space names, which
            // are trimmed to empty and shown as "Tool[1]", "Tool[2]" and "Tool[3]".
            return string.Join(string.Empty, Enumerable.Repeat("\" \"", this.Count));
        }

        private string GetDisplayNameFormName(string name, int index)
        {
            name = name.Trim();
            // With a name of " A " and index 2 for tools, this gives "Tool[2]:A". A blank name
            // gives "Tool[2]".
            return string.IsNullOrEmpty(name) ? $"{this.GetPrefix()}[{index}]" : $"{this.GetPrefix()}[{index}]:{name}";
        }

        private int GetIntVariable(string variableName, int defaultValue)
        {
            return !this.variableProvider.IsVariableInitialized(variableName) ?
                defaultValue :
                this.variableProvider.GetIntVariable(variableName);
        }

        private string GetNames()
        {
            var varName = this.GetPrefix() + "_NAME[,]";
            return !this.variableProvider.IsVariableInitialized(varName)
                ? this.GetDefaultNames()
                : this.variableProvider.GetVariable<string>(varName);
        }

        /// <summary>
        /// Only text between quote pairs is returned, and text outside the quotes is ignored. Input
        /// "A""B" in quotes yields A and B. There is no escape handling, so an unterminated final
        /// segment is dropped.
        /// </summary>
        private IEnumerable<string> GetNamesFromKrl()
        {
            var names = this.GetNames();
            StringBuilder sb = null;
            var inValue = false;
            foreach (var c in names)
            {
                if (c == '"')
                {
                    if (inValue)
                    {
                        yield return sb.ToString();
                        inValue = false;
                    }
                    else
                    {
                        sb = new StringBuilder();
                        inValue = true;
                    }
                }
                else if (inValue)
                {
                    sb.Append(c);
                }
            }
        }

        private string GetPrefix()
        {
            return this.tools ? "Tool" : "Base";
        }
    }
}
