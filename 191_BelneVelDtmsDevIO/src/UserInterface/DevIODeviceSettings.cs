/*
 * Provides the configuration tab for input size, output size and a bits option. The fields are
 * built in InitializeFields and bound to the DTM by name in AttachToDtm, so attaching must come
 * after initializing. Nothing is released on detach.
 */
using System.Runtime.InteropServices;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.DevIO.UserInterface
{
    [System.ComponentModel.ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("FA0DA700-2D0B-48FD-9E94-8AA593031C59")]
    [FunctionAttribute(FdtStandardFunction.Configuration)]
    public class DevIODeviceSettings : DtmUserInterfaceBase
    {
        private IDtmTabPage deviceSettingsPage;

        private IDtmEditField inputSizeEditField;
        private IDtmEditField outputSizeEditField;
        private IDtmCheckBox useAsBitsCheckBox;

        protected override void AttachToDtm(IDtmBase dtm)
        {
            // Each string must match a DTM member name, and a typo only shows up at run time.
            inputSizeEditField.SetReference(dtm, "InputSize");
            outputSizeEditField.SetReference(dtm, "OutputSize");
            useAsBitsCheckBox.SetReference(dtm, "UseAsBits");
        }

        protected override void DetachFromDtm()
        {
        }

        protected override void InitializeFields()
        {
            deviceSettingsPage = CreateTab("UI_DeviceSettings");

            // Both size fields pass the same "Byte(s)" text along with their label key.
            inputSizeEditField = deviceSettingsPage.Create<IDtmEditField>("UI_InputSize", "Byte(s)");
            outputSizeEditField = deviceSettingsPage.Create<IDtmEditField>("UI_OutputSize", "Byte(s)");
            useAsBitsCheckBox = deviceSettingsPage.Create<IDtmCheckBox>("UI_UseAsBits");
        }
    }
}
