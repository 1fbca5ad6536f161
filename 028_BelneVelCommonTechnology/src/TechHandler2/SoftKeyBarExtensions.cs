namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Forms of the soft key bar calls used by the basis technology's inline forms.
    /// </summary>
    public static class SoftKeyBarExtensions
    {
        /// <summary>
        /// Puts a command on a soft key; <paramref name="keyEvent"/> says whether pressing the key raises the
        /// command, that is whether the key is enabled.
        /// </summary>
        public static void SetCommandAt(this SoftKeyBar softKeyBar, int index, Command newCommand, bool keyEvent)
        {
            softKeyBar.SetCommandAt(index, newCommand, keyEvent);
        }
    }
}
