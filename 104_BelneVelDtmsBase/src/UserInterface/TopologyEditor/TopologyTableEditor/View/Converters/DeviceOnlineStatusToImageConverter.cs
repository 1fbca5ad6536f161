/*
 * Turns three bound values (a communication state, a device-online flag and a device view model)
 * into a new WPF image whose tooltip describes the device state. Convert checks the inputs,
 * GetResourceName builds a text key from a device prefix and a status, ImageUrisByResourceName
 * maps that key to a pack URI, and ImageTooltipsByUri maps the URI to its tooltip text. The URI's
 * extension then decides between an animated GifImage and a plain Image. The two static
 * dictionaries are shared by every instance and must cover every key GetResourceName can produce,
 * because the lookups have no fallback. Each call creates a fresh control.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.Controls.Common;
using BelneVel.Dtms.Base.Resources;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyTableEditor.View.Converters
{
    public class DeviceOnlineStatusToImageConverter : IMultiValueConverter
    {
        /// <summary>
        /// Compared with Path.GetExtension of the URI path, which includes the dot; the string
        /// comparison is exact and case-sensitive.
        /// </summary>
        private const string GifFileExtension = ".gif";
        private const string ConfiguredDevicePrefix = "ConfiguredDevice";
        private const string VirtualDevicePrefix = "VirtualDevice";
        private const string LookingForDevicePrefix = "LookingFor";
        private const string OnlineStatus = "Online";
        private const string OfflineStatus = "Offline";

        private static readonly Uri ConfiguredDevice =
            new Uri("pack://application:,,,/BelneVel.Dtms.Profinet;component/Resources/ConfiguredDevice.png");

        private static readonly Uri VirtualDevice =
            new Uri("pack://application:,,,/BelneVel.Dtms.Profinet;component/Resources/VirtualDevice.png");

        private static readonly Uri VirtualDeviceOnline =
            new Uri("pack://application:,,,/BelneVel.Dtms.Profinet;component/Resources/VirtualDeviceOnline.png");

        private static readonly Uri VirtualDeviceOffline =
            new Uri("pack://application:,,,/BelneVel.Dtms.Profinet;component/Resources/VirtualDeviceOffline.png");

        private static readonly Uri ConfiguredDeviceOffline =
            new Uri("pack://application:,,,/BelneVel.Dtms.Profinet;component/Resources/ConfiguredDeviceOffline.png");

        private static readonly Uri ConfiguredDeviceOnline =
            new Uri("pack://application:,,,/BelneVel.Dtms.Profinet;component/Resources/ConfiguredDeviceOnline.png");

        private static readonly Uri LookingForConfiguredDevice =
            new Uri("pack://application:,,,/BelneVel.Dtms.Profinet;component/Resources/LookingForConfiguredDevice.gif");

        private static readonly Uri LookingForVirtualDevice =
            new Uri("pack://application:,,,/BelneVel.Dtms.Profinet;component/Resources/LookingForVirtualDevice.gif");

        /// <summary>
        /// Keys are built by concatenation. For example, ConfiguredDevicePrefix + OnlineStatus
        /// gives "ConfiguredDeviceOnline" and LookingForDevicePrefix + VirtualDevicePrefix gives
        /// "LookingForVirtualDevice". These eight keys are exactly the eight strings
        /// GetResourceName can return.
        /// </summary>
        private static readonly Dictionary<string, Uri> ImageUrisByResourceName =
            new Dictionary<string, Uri>
            {
                {ConfiguredDevicePrefix, ConfiguredDevice},
                {ConfiguredDevicePrefix + OnlineStatus, ConfiguredDeviceOnline},
                {ConfiguredDevicePrefix + OfflineStatus, ConfiguredDeviceOffline},
                {LookingForDevicePrefix + ConfiguredDevicePrefix, LookingForConfiguredDevice},
                {VirtualDevicePrefix,VirtualDevice },
                {VirtualDevicePrefix + OnlineStatus, VirtualDeviceOnline},
                {VirtualDevicePrefix + OfflineStatus , VirtualDeviceOffline},
                {LookingForDevicePrefix + VirtualDevicePrefix, LookingForVirtualDevice },
            };

        /// <summary>
        /// Every URI in ImageUrisByResourceName needs an entry here, since GetImageByResourceName
        /// reads the tooltip through the indexer.
        /// </summary>
        private static readonly Dictionary<Uri, string> ImageTooltipsByUri =
            new Dictionary<Uri, string>
            {
                {
                    ConfiguredDevice,
                    BaseWrapperDtmResources.ProfinetStateConfiguredDevice
                },
                {
                    ConfiguredDeviceOnline,
                    BaseWrapperDtmResources.ProfinetStateConfiguredDeviceOnline
                },
                {
                    ConfiguredDeviceOffline,
                    BaseWrapperDtmResources.ProfinetStateConfiguredDeviceOffline
                },
                {
                    LookingForConfiguredDevice,
                    BaseWrapperDtmResources.ProfinetStateLookingForConfiguredDevice
                },
                {
                    VirtualDevice,
                    BaseWrapperDtmResources.ProfinetStateVirtualDevice
                },
                {
                    VirtualDeviceOnline,
                    BaseWrapperDtmResources.ProfinetStateVirtualDeviceOnline
                },
                {
                    VirtualDeviceOffline,
                    BaseWrapperDtmResources.ProfinetStateVirtualDeviceOffline
                },
                {
                    LookingForVirtualDevice,
                    BaseWrapperDtmResources.ProfinetStateLookingForVirtualDevice
                }
            };

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects at least three values. Any value of the wrong type, such as an unset binding
            // value, makes the converter return null, so no image is shown.
            if (!(values[0] is CommunicationState) || !(values[1] is bool) || !(values[2] is IDeviceViewModelBase))
            {
                return null;
            }

            var communicationState = (CommunicationState)values[0];
            var deviceIsOnline = (bool)values[1];
            // Communication devices count as configured, so they get the ConfiguredDevice images.
            // Any other IDeviceViewModelBase gets the VirtualDevice images.
            var deviceIsConfigured
                = values[2] is ConfiguredDeviceViewModel
                  || values[2] is CommunicationDeviceViewModel;
            
            var resouceName = GetResourceName(communicationState, deviceIsOnline, deviceIsConfigured);

            return GetImageByResourceName(resouceName);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Throws KeyNotFoundException if the name is missing from the first dictionary or its URI
        /// is missing from the second.
        /// </summary>
        private static Image GetImageByResourceName(string resourceName)
        {
            var resourceUri = ImageUrisByResourceName[resourceName];
            var toolTip = ImageTooltipsByUri[resourceUri];

            return IsGifImageUri(resourceUri)
                ? GetNewGifImage(resourceUri, toolTip)
                : GetNewImage(resourceUri, toolTip);
        }

        private static bool IsGifImageUri(Uri resourceUri)
        {
            // Only the two LookingFor resources have a path ending in .gif, so only they become
            // animated GifImage controls.
            return Path.GetExtension(resourceUri.AbsolutePath) == GifFileExtension;
        }

        /// <summary>
        /// An Offline state gives the bare prefix, whatever the online flag says. Otherwise an
        /// online device gives prefix + Online. A device that is not online gives prefix + Offline
        /// when the state is Online, and LookingFor + prefix for any other state. Example: a
        /// configured device, not online, with a state that is neither Offline nor Online yields
        /// "LookingForConfiguredDevice", the animated gif.
        /// </summary>
        private static string GetResourceName(CommunicationState communicationState, bool deviceIsOnline, bool deviceIsConfigured)
        {
            var devicePrefix = deviceIsConfigured ? ConfiguredDevicePrefix : VirtualDevicePrefix;

            if (communicationState == CommunicationState.Offline)
            {
                return devicePrefix;
            }
            if (deviceIsOnline)
            {
                return devicePrefix + OnlineStatus;
            }
            return communicationState == CommunicationState.Online
                ? (devicePrefix + OfflineStatus)
                : (LookingForDevicePrefix + devicePrefix);
        }

        private static GifImage GetNewGifImage(Uri imageUri, string imageToolTip)
        {
            // GifSource takes a string, so the absolute URI text is passed rather than the Uri
            // object.
            return new GifImage
            {
                GifSource = imageUri.AbsoluteUri,
                AutoStart = true,
                Stretch = Stretch.None,
                ToolTip = imageToolTip
            };
        }

        private static Image GetNewImage(Uri imageUri, string imageToolTip)
        {
            // BitmapImage loads the png from the pack URI. Stretch is not set here, so the Image
            // keeps its default.
            return new Image
            {
                Source = new BitmapImage(imageUri),
                ToolTip = imageToolTip
            };
        }
    }
}
