namespace BelneVel.Common.Technology.TechHandler2.Commands
{
    /// <summary>
    /// Wrapper for a command group in techhandler menu.
    /// </summary>
    class CommandGroup : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandGroup" /> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="resourceKey">The resource key.</param>
        /// <param name="menuName">Name of the menu.</param>
        internal CommandGroup(string id, string resourceKey, string menuName)
            : base(id, resourceKey, null)
        {
            // Null is passed as the base constructor's third argument. MenuName names the menu the
            // group belongs to.
            this.MenuName = menuName;
        }

        /// <summary>
        /// Gets or sets the name of the menu.
        /// </summary>
        /// <value>
        /// The name of the menu.
        /// </value>
        public string MenuName { get; set; }
    }
}
