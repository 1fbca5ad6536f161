namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Implements a set of functionalities for handling the Softkeybox on right site of the colour screen.
    /// </summary>
    public class SoftKeyBarProviderImpl : ISoftKeyBarProviderTechHandler2
    {
        private readonly CommandProvider commandProvider;
        private readonly string providerName;
        private readonly SoftKeyBarManager softKeyBarManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoftKeyBarProviderImpl"/> class.
        /// </summary>
        /// <param name="softKeyBarManager">The SoftKeyBarManager to store the soft key bars</param>
        /// <param name="commandProvider">The command provider for the commands.</param>
        /// <param name="providerName">Name of the provider.</param>
        public SoftKeyBarProviderImpl(SoftKeyBarManager softKeyBarManager, CommandProvider commandProvider, string providerName)
        {
            this.softKeyBarManager = softKeyBarManager;
            this.commandProvider = commandProvider;
            // The provider name is lowercased so bars are stored and found under one
            // case-insensitive name.
            this.providerName = providerName.ToLower();
        }

        /// <summary>
        /// Lookup goes through the manager under this provider's name only.
        /// </summary>
        public SoftKeyBar this[string id] => this.softKeyBarManager.GetSoftKeyBar(id, this.providerName);

        public void AddSoftKeyBar(
            string id,
            string commandIdButton2,
            string commandIdButton3,
            string commandIdButton4,
            string commandIdButton5,
            string commandIdButton6)
        {
            // Buttons with a null command id stay unset. An unknown id throws
            // CommandNotFoundException before the bar is added.
            SoftKeyBar softKeyBar = new SoftKeyBar(id);

            if (commandIdButton2 != null)
            {
                softKeyBar.Button2 = this.commandProvider[commandIdButton2];
            }

            if (commandIdButton3 != null)
            {
                softKeyBar.Button3 = this.commandProvider[commandIdButton3];
            }

            if (commandIdButton4 != null)
            {
                softKeyBar.Button4 = this.commandProvider[commandIdButton4];
            }

            if (commandIdButton5 != null)
            {
                softKeyBar.Button5 = this.commandProvider[commandIdButton5];
            }

            if (commandIdButton6 != null)
            {
                softKeyBar.Button6 = this.commandProvider[commandIdButton6];
            }

            // The bar is registered only after all buttons resolved.
            this.softKeyBarManager.AddSoftKeyBar(softKeyBar, this.providerName);
        }
    }
}
