using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.ProfibusCP5614.UserInterface
{
    /// <summary>
    /// Implements the device setting DTMs's user interface.
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("2E010159-3E7D-4E46-82B9-5E280C1A5FBD")]
    [Function(FdtStandardFunction.Configuration)]
    public class ProfibusCP5614DeviceSettings : DtmUserInterfaceBase
    {
        /// <summary>
        /// Holds the device setting page.
        /// </summary>
        private IDtmTabPage deviceSettingsPage;

        /// <summary>
        /// Holds the is active checkbox.
        /// </summary>
        private IDtmCheckBox isActiveCheckBox;

        /// <summary>
        /// Holds the slave name edit field.
        /// </summary>
        private IDtmEditField slaveNameEditField;

        /// <summary>
        /// Holds the slave number edit field.
        /// </summary>
        private IDtmEditField slaveNumberEditField;

        /// <summary>
        /// Attaches the user interface to the  DTM instance.
        /// The subclass binds all controls to properties of the specified DTM.
        /// </summary>
        /// <param name="dtm">The DTM instance.</param>
        protected override void AttachToDtm(IDtmBase dtm)
        {
            // The property names are passed as strings and must match the DTM's property names
            // exactly, so renaming a DTM property needs the same change here.
            this.slaveNameEditField.SetReference(dtm, "SlaveName");
            this.slaveNumberEditField.SetReference(dtm, "SlaveNumber");
            this.isActiveCheckBox.SetReference(dtm, "IsActive");
        }

        /// <summary>
        /// Detaches the user interface to the DTM instance.
        /// </summary>
        protected override void DetachFromDtm()
        {
        }

        /// <summary>
        /// Initializes the the dialog controls.
        /// </summary>
        protected override void InitializeFields()
        {
            // Each key matches a DeviceDtm_UI_ entry in ProfibusCP5614DtmResources and must stay
            // in step with it.
            this.deviceSettingsPage = this.CreateTab("DeviceDtm_UI_DeviceSettings");

            this.slaveNameEditField = this.deviceSettingsPage.Create<IDtmEditField>("DeviceDtm_UI_SlaveName");
            this.slaveNameEditField.ValidationCallback = (sender) =>
            {
                // A disabled field always passes, so the length limits apply only while the user
                // can edit the name.
                if (sender.Enabled)
                {
                    if (sender.Text.Length <= 0)
                    {
                        return false;
                    }

                    // Accepted names are 1 to 32 characters, counted as UTF-16 code units; 32
                    // passes and 33 fails.
                    if (sender.Text.Length > 32)
                    {
                        return false;
                    }
                }

                return true;
            };

            // The slave number is shown read-only.
            this.slaveNumberEditField = this.deviceSettingsPage.Create<IDtmEditField>("DeviceDtm_UI_SlaveNumber");
            // Disabling this field also makes its validation accept any text, because the check
            // runs only on enabled fields.
            this.slaveNumberEditField.Enabled = false;

            this.isActiveCheckBox = this.deviceSettingsPage.Create<IDtmCheckBox>("DeviceDtm_UI_IsActive");
        }
    }
}
