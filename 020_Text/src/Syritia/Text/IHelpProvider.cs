/*
 * Contract for answering a help request at a caret position.
 */
namespace Syritia.Text
{
    public interface IHelpProvider
    {
        void ShowHelp(HelpRequestArguments helpArguments);
    }
}
