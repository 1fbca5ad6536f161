namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// returns if the folder or file can be removed
    /// </summary>
    public class CanRemoveExternalFileOrFolderResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CanRemoveExternalFileOrFolderResult"/> class.
        /// </summary>
        /// <param name="canRemove">if set to <c>true</c> [can remove].</param>
        /// <param name="isWithOptionConnected">if set to <c>true</c> [is with option connected].</param>
        /// <param name="optionName">Name of the option.</param>
        public CanRemoveExternalFileOrFolderResult(bool canRemove, bool isWithOptionConnected = false, string optionName = null)
        {
            // Only canRemove is required; the option flag defaults to false and the option name to
            // null.
            this.CanRemove = canRemove;
            this.IsWithOptionConnected = isWithOptionConnected;
            this.OptionName = optionName;
        }

        /// <summary>
        /// gets a value indicating whether this <see cref="CanRemoveExternalFileOrFolderResult" /> can remove
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can remove; otherwise, <c>false</c>.
        /// </value>
        public bool CanRemove { get; private set; }

        /// <summary>
        /// gets a value indicating whether this instance is with option connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is with option connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsWithOptionConnected { get; private set; }

        /// <summary>
        /// gets the name of the option.
        /// </summary>
        /// <value>
        /// The name of the option.
        /// </value>
        public string OptionName { get; private set; }
    }
}
