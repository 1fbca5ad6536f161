/*
 * Turns a DeviceInfoAlias into a completion entry: the alias name becomes the inserted text and
 * its description the entry's description.
 */
using BelneVel.Controls.CodeCompletion;

namespace BelneVel.WorkOnlineWorkVisual.OptionPage
{
    /// <summary>
    /// Completion item for name pattern alias.
    /// </summary>
    internal sealed class AliasCompletionItem : CompletionItem
    {
        public AliasCompletionItem(DeviceInfoAlias deviceInfoAlias)
        {
            this.Text = deviceInfoAlias.Name;
            this.Description = deviceInfoAlias.Description;
        }

        /// <inheritdoc />
        public override object Description { get; }
    }
}
