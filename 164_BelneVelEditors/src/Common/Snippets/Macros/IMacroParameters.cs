/*
 * Lets a macro receive its parameters as an array of strings.
 */
namespace BelneVel.Editors.Common.Snippets.Macros
{
    public interface IMacroParameters
    {
        void Parameter(string[] parameters);
    }
}
