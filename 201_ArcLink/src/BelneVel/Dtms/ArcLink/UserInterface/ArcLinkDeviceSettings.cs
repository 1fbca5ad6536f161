/*
 * Configuration page that edits the IP settings of an ArcLink device DTM. InitializeFields builds
 * the tab and its controls and wires their change handlers. AttachToDtm then binds the edit fields
 * by property name to the Network object held in the DTM's device list, so edits are written into
 * that object. The gateway field is kept equal to the IP address while "use gateway" is unchecked,
 * and OnApply raises the DTM's parameter-changed notification.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.ArcLink;

namespace BelneVel.Dtms.ArcLink.UserInterface
{
    /// <summary>
    /// DTM function that configures DTM properties
    /// </summary>
    [ComVisible(true)]
    [Guid("F3DEC3E5-5C3B-4A68-B40F-3F1E3406F3F0")]
    [Function(FdtStandardFunction.Configuration)]
    [ToolboxItem(false)]
    public class ArcLinkDeviceSettings : DtmUserInterfaceBase
    {
        internal IDtmEditField Gateway { get; set; }
        internal IDtmEditField IpAddress { get; set; }
        internal IDtmEditField PortNumber { get; set; }
        internal IDtmTabPage SettingsTab { get; set; }
        internal IDtmEditField Subnet { get; set; }
        internal IDtmCheckBox UseGateway { get; set; }

        /// <summary>
        /// initialize all input values of the UI by the values of the DTM
        /// </summary>
        /// <param name="dtm">the corresponding ArcLinkDeviceDtm</param>
        protected override void AttachToDtm(IDtmBase dtm)
        {
            // Any DTM other than ArcLinkDeviceDtm leaves the fields unbound.
            var device = dtm as ArcLinkDeviceDtm;

            if (device == null)
            {
                return;
            }

            // The DeviceList getter throws InvalidOperationException if the DTM's device list has
            // not been initialized yet.
            var settings = device.UserDefinedBus.pnio_DeviceList.Network;

            this.IpAddress.SetReference(settings, "ipAddress");
            this.Subnet.SetReference(settings, "ipSubnetMask");
            this.Gateway.SetReference(settings, "ipDefaultGateway");

            this.UseGateway.SetValue(settings.ipDefaultGateway != settings.ipAddress);

            // The port number field is bound to the station name property of the network settings.
            this.PortNumber.SetReference(settings, "nameOfStation");
        }

        protected override void DetachFromDtm()
        {
        }

        protected override void InitializeFields()
        {
            this.SettingsTab = this.CreateTab("ArcLinkDeviceSettings");

            this.SettingsTab.Create<IDtmCaption>("IPSettings");

            this.IpAddress = this.SettingsTab.Create<IDtmEditField>("IPAddress");
            this.IpAddress.OnChanged += this.OnIpAddressChanged;
            this.IpAddress.Regex = RegularExpressions.IpAddress;

            this.PortNumber = this.SettingsTab.Create<IDtmEditField>("PortNumber");
            this.PortNumber.Regex = RegularExpressions.PortNumber;
            this.PortNumber.ValidationCallback = this.ValidatePortNumber;

            this.Subnet = this.SettingsTab.Create<IDtmEditField>("SubnetMask");
            this.Subnet.Regex = RegularExpressions.ProfinetSubnetMask;
            this.Subnet.OnChanged += this.OnSubnetChanged;

            this.UseGateway = this.SettingsTab.Create<IDtmCheckBox>("UseGateway");
            this.UseGateway.OnChanged += this.OnUseGatewayChanged;

            this.Gateway = this.SettingsTab.Create<IDtmEditField>("Gateway");
            this.Gateway.Regex = RegularExpressions.IpAddress;
            this.Gateway.ValidationCallback = ValidateGatewayAddress;
        }

        protected override void OnApply()
        {
            this.UseGateway.SetValue(this.UseGateway.Value);

            // The owner must be an ArcLinkDeviceDtm, or the cast throws InvalidCastException. The
            // notification is raised between the suspend and resume calls on the DTM.
            var dtm = (DtmBase)(ArcLinkDeviceDtm)this.Owner;
            dtm.SuspendNotifications();
            dtm.ParameterChanged.Notify();
            dtm.ResumeNotifications();
        }

        private static bool ValidateGatewayAddress(IDtmEditField arg)
        {
            return true;
        }

        private void OnIpAddressChanged(object sender, EventArgs e)
        {
            if (!this.UseGateway.Value)
            {
                // With no separate gateway, the gateway mirrors the IP, so the equality test in
                // AttachToDtm reads the box as unchecked next time.
                this.Gateway.Value = this.IpAddress.Value;
            }

            this.Gateway.ValidateData();
        }

        private void OnSubnetChanged(object sender, EventArgs e)
        {
            this.Gateway.ValidateData();
        }

        private void OnUseGatewayChanged(object sender, EventArgs e)
        {
            // The gateway field is editable only while the box is checked. Unchecking it
            // overwrites any entered gateway with the current IP.
            this.Gateway.Enabled = this.UseGateway.Value;

            if (!this.UseGateway.Value)
            {
                this.Gateway.Value = this.IpAddress.Value;
            }
        }

        /// <summary>
        /// The text is valid only when the first regex match covers all of it. A match on just part
        /// of the text, or an empty match for non-empty text, is rejected.
        /// </summary>
        private bool ValidatePortNumber(IDtmEditField arg)
        {
            // Use regular expression to extract first token that matches pattern
            return this.PortNumber.Regex.Match(this.PortNumber.Text).Value == this.PortNumber.Text;
        }
    }
}
