/*
 * Draws the background of a device session panel: a resolution-dependent frame image, the device
 * name and version, a connecting message, and either a safety instruction or the last connection
 * error. When that error is an RDP invalid-security-data failure, it also shows user name and
 * password fields. The retry button stores those credentials on the device and requests a new
 * connection. Texts are refreshed by UpdateDeviceInfo and on culture changes, and the culture
 * subscription is dropped on Unloaded.
 */
using System;
using System.Globalization;
using System.Windows;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.Vrp.Repository
{
    public partial class SessionBkgndControl : SessionControlBase
    {
        /// <summary>
        /// {0} becomes "Lo" or "Hi" in OnSizeChanged.
        /// </summary>
        private const string ImagePathFormatString =
            @"..\..\Resources\Images\KcpFrameBkgnd{0}Res.png";

        private DeviceEntry shownDevice;
        
        /// <summary>
        /// Overlay margins for the low- and high-resolution frame images; OnSizeChanged picks the
        /// one matching the image it loads.
        /// </summary>
        private readonly Thickness marginOverlayLoRes = new Thickness(70, 0, 130, 0);
        private readonly Thickness marginOverlayHiRes = new Thickness(122, 47, 178, 53);

        private IIndexedResourceAccessor vrpApplicationResolver;
        private IIndexedResourceAccessor deviceRepositoryResolver;

        /// <summary>
        /// Created on first use and then reused, since the culture handler needs it from the
        /// constructor onward.
        /// </summary>
        private IResourceAccessor VrpApplicationResolver
        {
            get
            {
                return vrpApplicationResolver
                    ?? (vrpApplicationResolver = new FrameworkResourceAccessor("VrpApplication"));
            }
        }

        private IResourceAccessor DeviceRepositoryResolver
        {
            get
            {
                return deviceRepositoryResolver
                    ?? (deviceRepositoryResolver = new FrameworkResourceAccessor("DeviceRepository"));
            }
        }


        public SessionBkgndControl()
        {
            InitializeComponent();

            Unloaded += OnUnloaded;
            CultureSwitch.CultureChanged += OnCultureChanged;

            // Run once here so the safety instruction text is set before any culture change
            // occurs.
            OnCultureChanged(this, null);
        }

        internal void UpdateDeviceInfo(DeviceEntry device, IResourceAccessor resolver)
        {
            shownDevice = device;

            // Fields are cleared first, so a null device, or one that is neither connecting,
            // connected nor in error, shows no name, version or info.
            tbName.Text = string.Empty;
            tbVersion.Text = string.Empty;
            tbInfo.Text = string.Empty;

            if (shownDevice != null)
            {
                if (shownDevice.IsConnecting
                    || shownDevice.IsConnected
                    || ConnectionError.IsError(shownDevice.LastConnectionError))
                {
                    tbName.Text = device.ShownName;
                    tbVersion.Text = device.FullReleaseVersionString;
                }
            }

            if (shownDevice != null && shownDevice.IsConnecting)
            {
                // The resource string is a format pattern whose {0} receives the device's shown
                // name.
                var format = resolver.GetString(this, "InfoConnecting");
                tbInfo.Text = string.Format(CultureInfo.CurrentUICulture, format,
                    shownDevice.ShownName);
            }

            SetErrorMessage(resolver);
        }

        protected override void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.OnSizeChanged(sender, e);

            bkgndImage.Width = bkgndImage.Height = ControlSize;

            // The base sets DesktopSize to only 800 or 900, so 800 selects the Lo image and
            // margins and 900 the Hi ones.
            var isLoRes = DesktopSize <= 800;
            var hiloString = isLoRes ? "Lo" : "Hi";
            var imagePath = string.Format(CultureInfo.InvariantCulture, ImagePathFormatString, hiloString);

            bkgndImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath, UriKind.Relative));

            overlay.Margin = isLoRes ? marginOverlayLoRes : marginOverlayHiRes;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            CultureSwitch.CultureChanged -= OnCultureChanged;
        }

        private void ButtonRetryConnectClick(object sender, RoutedEventArgs e)
        {
            if (shownDevice == null)
                return;

            shownDevice.SetRdpCredentials(tbUserName.Text, tbPassword.Password);
            shownDevice.RequestConnectionChange(ConnectionRequestType.Connect);
        }

        private void OnCultureChanged(object sender, CultureChangedEventArgs e)
        {
            safetyInstruction.Text = VrpApplicationResolver.GetString(this, "SafetyInstruction");

            // Refreshes the error text with the device repository resources, not with the resolver
            // last passed to UpdateDeviceInfo.
            SetErrorMessage(DeviceRepositoryResolver);
        }

        private void SetErrorMessage(IResourceAccessor resolver)
        {
            var error = shownDevice?.LastConnectionError;

            if (ConnectionError.IsError(error))
            {
                errorText.Text = error.GetLocalizedMessage(resolver);
                errorBox.Visibility = Visibility.Visible;
                safetyBox.Visibility = Visibility.Collapsed;

                // Credential fields appear only for an RDP error with reason InvalidSecurityData;
                // the user name is prefilled from the device, while the password always starts
                // empty.
                if (error is RdpConnectionError rdpError
                    && rdpError.Reason == RdpDisconnectionReason.InvalidSecurityData)
                {
                    tbUserName.Text = shownDevice.RdpUserName ?? string.Empty;
                    tbPassword.Password = string.Empty;
                    credentialsBox.Visibility = Visibility.Visible;
                }
                else
                {
                    credentialsBox.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                errorText.Text = string.Empty;
                errorBox.Visibility = Visibility.Collapsed;
                credentialsBox.Visibility = Visibility.Collapsed;
                safetyBox.Visibility = Visibility.Visible;
            }
        }
    }
}
