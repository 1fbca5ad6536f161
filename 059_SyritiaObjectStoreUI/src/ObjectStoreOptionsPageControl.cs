/*
 * Options page whose single check box edits the UseProjectCatalog flag of the object store
 * configuration. Initialize reads the configuration from the IObjectStore service on the control's
 * Site, and Apply writes the check box state back through the configuration service. Both need
 * Site to be set, and Apply does nothing unless Initialize found a configuration.
 */
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreUI
{
    public partial class ObjectStoreOptionsPageControl : UserControl, ISyritiaOptionsPage
    {
        /// <summary>
        /// Taken from the object store in Initialize; it stays null when no store or configuration
        /// is available, which makes Apply do nothing.
        /// </summary>
        private ObjectStoreConfiguration config;

        #region Properties
        private ISyritiaConfigurationService ConfigService
        {
            // Looked up on every access; null when the site does not provide the service.
            get { return this.Site.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService; }
        }
        #endregion Properties

        #region Construction
        /// <summary>
        /// Class constructor.
        /// </summary>
        public ObjectStoreOptionsPageControl()
        {
            InitializeComponent();
        }
        #endregion Construction

        #region ISyritiaOptionsPage Members

        /// <summary>
        /// Apply options.
        /// </summary>
        public void Apply()
        {
            if (this.config != null)
            {
                // Changes the store's configuration object in place before writing it.
                this.config.UseProjectCatalog = this.checkBoxUseProjectCatalog.Checked;
                ObjectStoreConfiguration.Write(ConfigService, this.config);
            }
        }

        /// <summary>
        /// Cnan help.
        /// </summary>
        /// <returns></returns>
        public bool CanHelp()
        {
            return false;
        }

        /// <summary>
        /// Show help.
        /// </summary>
        public void Help()
        {
        }

        /// <summary>
        /// Intialize.
        /// </summary>
        public void Initialize()
        {
            IObjectStore service = (IObjectStore)this.Site.GetService(typeof(IObjectStore));
            
            // Without a store or a configuration the whole page is disabled rather than filled
            // with defaults.
            if (service == null || service.Configuration == null)
            {
                this.Enabled = false;
                return;
            }
            this.config = service.Configuration;
            this.checkBoxUseProjectCatalog.Checked = this.config.UseProjectCatalog;
        }

        /// <summary>
        /// Show error in summary view.
        /// </summary>
        public void ShowError()
        {
        }

        bool ISyritiaOptionsPage.Validate()
        {
            // Returns the result of the inherited ContainerControl.Validate.
            return this.Validate();
        }

        #endregion ISyritiaOptionsPage Members

    }
}
