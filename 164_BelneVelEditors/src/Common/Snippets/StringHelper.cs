/*
 * Checks by plain substring search whether code mentions any declaration's Id. For example, Id "i"
 * matches inside "if", and an empty dictionary gives false.
 */
using System.Collections.Generic;

namespace BelneVel.Editors.Common.Snippets
{
    public static class StringHelper
    {
        public static bool ContainsDeclaration(this string code, Dictionary<string, Declaration> declarations)
        {
            foreach (Declaration declaration in declarations.Values)
            {
                if (code.Contains(declaration.Id))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
