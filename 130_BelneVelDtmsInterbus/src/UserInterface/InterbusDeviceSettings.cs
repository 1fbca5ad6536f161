using System.Runtime.InteropServices;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Interbus.UserInterface
{
    /// <summary>
    /// The fixed Guid is the COM identity of this page, so it must stay stable.
    /// </summary>
    [Guid("852A5635-AD3D-46e1-B774-82ADB80CC448"),
     ComVisible(true),
     Function(FdtStandardFunction.Configuration)]
    public class InterbusDeviceSettings : DtmUserInterfaceBase
    {
        #region UI Controls

        /// <summary>
        /// The Device Settings Page
        /// </summary>
        private IDtmTabPage DeviceSettingsPage;

        /// <summary>
        /// The Address Settings Caption
        /// </summary>
        private IDtmCaption AddressSettingsCaption;

        /// <summary>
        /// The InputByteOffset EditField
        /// </summary>
        private IDtmEditField InputByteOffsetEditField;

        /// <summary>
        /// The OutputByteOffset EditField
        /// </summary>
        private IDtmEditField OutputByteOffsetEditField;

        #endregion

        #region BelneVel.Dtms.Base.UserInterface.DtmUserInterfaceBase Members

        /// <summary>
        /// Attach To Device Type Manager
        /// </summary>
        /// <param name="dtm">The dtm.</param>
        protected override void AttachToDtm(BelneVel.Dtms.Base.Base.IDtmBase dtm)
        {
            // Binds by property name to InputByteOffset on the DTM, which must expose that name;
            // InitializeFields must already have run.
            this.InputByteOffsetEditField.SetReference(dtm, "InputByteOffset");
            this.OutputByteOffsetEditField.SetReference(dtm, "OutputByteOffset");
        }
        
        /// <summary>
        /// Detach from Device Type Manager
        /// </summary>
        protected override void DetachFromDtm()
        { }
        
        /// <summary>
        /// Initializes all Fields.
        /// </summary>
        protected override void InitializeFields()
        {
            // Create DeviceSettingsTab and controls
            this.DeviceSettingsPage = this.CreateTab("UI_DeviceSettings");
            // The caption is only a heading and is never bound to the DTM.
            this.AddressSettingsCaption = this.DeviceSettingsPage.Create<IDtmCaption>("UI_AddressSettings");
            this.InputByteOffsetEditField = this.DeviceSettingsPage.Create<IDtmEditField>("UI_InputByteOffset");
            this.OutputByteOffsetEditField = this.DeviceSettingsPage.Create<IDtmEditField>("UI_OutputByteOffset");
        }

        #endregion
    }
}
