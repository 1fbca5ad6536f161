/*
 * Chooses whether completion applies to the whole text or only to its last word.
 */
namespace LanviTix.Properties.Behaviors.AutoCompletion
{
    internal enum CompletionMode
    {
        CompletesText,
        CompletesLastWord
    }
}
