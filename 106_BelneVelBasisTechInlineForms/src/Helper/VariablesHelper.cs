/*
 * Decides whether a KRL variable name is already declared and reports its type as a string. The
 * variable provider is asked first. If it does not know the name, the editor text is scanned
 * upward from the cursor for a matching DECL line, stopping at the enclosing DEF line, and for a
 * non-basic type the scan keeps looking for that type's ENUM line.
 */
namespace BelneVel.BasisTech.InlineForms.Helper
{
    using System.Text.RegularExpressions;

    using BelneVel.Common.ApplicationServices.CodeEdit;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.Common.Technology.TechHandler2.FileWork;

    /// <summary>
    /// Helper class for checking variables
    /// </summary>
    public static class VariablesHelper
    {
        /// <summary>
        /// Checks the variable exists.
        /// </summary>
        /// <param name="variables">The variables.</param>
        /// <param name="editor">The editor.</param>
        /// <param name="module">The module.</param>
        /// <param name="varName">Name of the variable.</param>
        /// <param name="varType">Type of the variable.</param>
        /// <returns>rue if variable exists</returns>
        public static bool CheckVarExists(VariableProvider variables, ICodeEditor editor, Module module, string varName, out string varType)
        {
            string lineText, lastType, lastEnum;
            bool foundDecl;

            // A variable the provider knows always counts as existing; Int and Signal map to INT,
            // Char to CHAR, Enum to ENUM and any other type to NOTSUPPORTED.
            if (variables.IsVariableDeclared(varName))
            {
                KrlVariableTypes actualvartype = variables.GetTypeOfVariable(varName);

                switch (actualvartype)
                {
                    case KrlVariableTypes.Int:
                    case KrlVariableTypes.Signal: varType = "INT"; break;
                    case KrlVariableTypes.Char: varType = "CHAR"; break;
                    case KrlVariableTypes.Enum: varType = "ENUM"; break;
                    default: varType = "NOTSUPPORTED"; break;
                }

                return true;
            }

            lastType = string.Empty;
            lastEnum = string.Empty;
            foundDecl = false;

            for (int l = editor.LineCursorIsOn; l >= 0; --l)
            {
                lineText = module.GetLine(l);

                // Reaching a DEF line ends the search: declarations above it belong to another
                // routine. This matches the keywords DEF, DEFFCT and DEFDAT.
                if (Regex.IsMatch(lineText, "^\\s*(DEF|DEFFCT|DEFDAT)\\b", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase))
                {
                    varType = "NOTSUPPORTED";
                    return false;
                }

                // The keyword match ignores case and so does the name comparison below, and the
                // name may contain $, e.g. DECL int count matches varName COUNT and reports INT.
                var match = Regex.Match(
                    lineText,
                    "^\\s*DECL\\s+(?<type>[\\w_]+)\\s+(?<name>[\\w_$]+)",
                    RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase);

                if (match.Success && match.Groups["name"].Value.ToUpper() == varName.ToUpper())
                {
                    foundDecl = true;
                    varType = match.Groups["type"].Value.ToUpper();
                    lastEnum = varType;

                    // The four basic types end the search at once; any other type name is kept as
                    // lastType, so lines further up are checked for its ENUM definition.
                    switch (varType)
                    {
                        case "INT":
                        case "REAL":
                        case "BOOL":
                        case "CHAR":
                            return true;
                    }

                    lastType = varType;
                }

                // Runs on every later line once a custom-type DECL was found, e.g. DECL COLOR c
                // with ENUM COLOR RED,GREEN somewhere above it returns ENUM.
                if (!string.IsNullOrEmpty(lastType))
                {
                    match = Regex.Match(
                        lineText,
                        "^\\s*ENUM\\s+" + lastType,
                        RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase);

                    if (match.Success)
                    {
                        varType = "ENUM";
                        return true;
                    }
                }
            }

            // Reached only when no DEF line lies at or above the cursor, since hitting one returns
            // false even after a DECL was found; a custom-type DECL without its ENUM then still
            // counts and reports the type name, e.g. COLOR.
            if (foundDecl && !string.IsNullOrEmpty(lastEnum))
            {
                varType = lastEnum;
                return true;
            }

            varType = "NOTSUPPORTED";
            return false;
        }
    }
}
