/*
 * Hosts the remote desktop client control inside a WindowsFormsHost and, on Loaded, connects it to
 * the controller's BaseAddress with credentials from the component's SmartPadService. It reports
 * itself never dirty and Save does nothing, so the tab never has changes to save.
 */
namespace BelneVel.RuntimeTools.RemoteDesktop
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.Windows;

    /// <summary>
    /// Interaction logic for RemoteDesktopView.xaml
    /// </summary>
    public partial class RemoteDesktopView : UserControl, ICanSave
    {
        private AxMSTSCLib.AxMsRdpClient6NotSafeForScripting rdp;
        private readonly RemoteDesktopComponent component;
        private readonly IDeviceController controller;

        public RemoteDesktopView()
        {
            this.InitializeComponent();
            this.rdp = new AxMSTSCLib.AxMsRdpClient6NotSafeForScripting();
            this.windowsFormsHost.Child = rdp;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the client control exists before component
        /// and controller are stored; the Loaded handler needs both.
        /// </summary>
        public RemoteDesktopView(RemoteDesktopComponent component, IDeviceController controller)
            : this()
        {
            this.component = component;
            this.controller = controller;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A nonzero Connected value means a session is already up or starting, so a repeated
            // Loaded event does not connect again.
            if (rdp.Connected != 0)
            {
                return;
            }

            var cred = this.component.SmartPadService.GetCredentials(this.controller.BaseAddress);
            rdp.Server = this.controller.BaseAddress;
            rdp.UserName = cred.User;
            rdp.AdvancedSettings7.RedirectDrives = true;
            ((MSTSCLib.IMsTscNonScriptable)this.rdp.GetOcx()).ClearTextPassword = cred.Password;
            // Connect runs only after server, user, drive redirection and password are all set.
            rdp.Connect();
        }

        /// <summary>
        /// Occurs when this instance is dirty changed.
        /// </summary>
        public event EventHandler IsDirtyChanged;

        /// <summary>
        /// Gets a value indicating whether the view has unsaved changes; always <tt>false</tt>.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        public void Save()
        {
        }
    }
}
