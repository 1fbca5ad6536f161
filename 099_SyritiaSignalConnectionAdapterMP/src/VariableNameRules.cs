using System.Collections.Specialized;
using System.Globalization;
using System.Text.RegularExpressions;
using Syritia.SignalConnection.Adapter.MP.Properties;
using SYRITIALib;

namespace Syritia.SignalConnection.Adapter.MP
{
    /// <summary>
    /// The rules a new or renamed soft-PLC variable's name must keep: not empty, an IEC 61131
    /// identifier, and not taken in its variables collection.
    /// </summary>
    static class VariableNameRules
    {
        static readonly Regex IecIdentifier = new Regex(@"^[A-Za-z_](?:_?[A-Za-z0-9])*_?$", RegexOptions.CultureInvariant);

        /// <summary>
        /// Checks a name; each broken rule adds its message.
        /// </summary>
        public static bool Check(string name, Variables variables, StringCollection errorMessages)
        {
            if (string.IsNullOrEmpty(name))
            {
                errorMessages.Add(Resources.VariableNameMustNotBeEmpty);
                return false;
            }
            if (IecIdentifier.IsMatch(name) == false || name.Contains("__"))
            {
                errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Resources.VariableNameInvalid, name));
                return false;
            }
            if (Exists(variables, name))
            {
                errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Resources.VariableAlreadyExists, name));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Whether the collection holds a variable of this name (IEC names ignore case).
        /// </summary>
        public static bool Exists(Variables variables, string name)
        {
            foreach (Variable variable in variables)
            {
                if (string.Compare(variable.Name, name, true, CultureInfo.InvariantCulture) == 0)
                    return true;
            }
            return false;
        }
    }
}
