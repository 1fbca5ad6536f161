/*
 * Message carrying the names of the previous and the new snapper, both fixed at construction.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public class SnapperChangedMessage
    {
        public SnapperChangedMessage(string oldSnapperName, string newSnapperName)
        {
            this.OldSnapperName = oldSnapperName;
            this.NewSnapperName = newSnapperName;
        }

        public string NewSnapperName { get; }

        public string OldSnapperName { get; }
    }
}
