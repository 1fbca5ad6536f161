/*
 * Snippet macro mapping an input string to a converted output string.
 */
namespace BelneVel.Editors.Common.Snippets.Macros
{
    public interface IConversionMacro
    {
        string Execute(string input);
    }
}
