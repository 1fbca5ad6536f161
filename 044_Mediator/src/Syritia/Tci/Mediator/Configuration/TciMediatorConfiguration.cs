using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.Tci.Mediator.Configuration
{
    /// <summary>
    /// The settings of the TCI mediator (section "Syritia.Tci.Mediator.Configuration").
    /// </summary>
    [XmlRoot("TciMediatorConfiguration")]
    public class TciMediatorConfiguration : SyritiaComponentConfiguration
    {
        private string toolGuid = string.Empty;
        private bool showErrorAsDialog = true;
        private bool useTciCommDtmByDefault;

        /// <summary>
        /// The GUID the frame application is registered with as a TCI tool.
        /// </summary>
        [XmlAttribute("ToolGuid")]
        public string ToolGuid
        {
            get { return this.toolGuid; }
            set { this.toolGuid = value; }
        }

        /// <summary>
        /// Whether connector errors are shown as dialogs (else only logged).
        /// </summary>
        [XmlAttribute("ShowErrorAsDialog")]
        public bool ShowErrorAsDialog
        {
            get { return this.showErrorAsDialog; }
            set { this.showErrorAsDialog = value; }
        }

        /// <summary>
        /// Whether the TCI communication DTM is chosen by default in the import wizard.
        /// </summary>
        [XmlAttribute("UseTciCommDtmByDefault")]
        public bool UseTciCommDtmByDefault
        {
            get { return this.useTciCommDtmByDefault; }
            set { this.useTciCommDtmByDefault = value; }
        }
    }
}
