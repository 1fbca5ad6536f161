/*
 * Settings page with one tab and two edit fields for the Inputs and Outputs properties of
 * GenericEL6740DeviceDtm. InitializeFields creates the tab and fields with their validation.
 * AttachToDtm then binds the fields to the DTM, and it needs the fields to exist already.
 * Validation accepts whole numbers from 0 to 32, or anything while a field is disabled.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.EtherCat.UserInterface;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.EL6740.UserInterface
{
    /// <summary>
    ///   Settings type class for the electronic component EL6740.
    /// </summary>
    [ComVisible(true)]
    [ToolboxItem(false)]
    [Guid("69C4EBE4-4520-4C2F-8E5E-E790E5F8423B")]
    public class GenericEL6740DeviceDtmSettings
        : EtherCatDeviceSettings
    {
        /// <summary>
        /// These are created in InitializeFields and bound in AttachToDtm.
        /// </summary>
        private IDtmTabPage el6740SettingsTab;
        private IDtmEditField inputsEditField;
        private IDtmEditField outputsEditField;
        
        #region AttachToDtm
        
        protected override void AttachToDtm(IDtmBase dtm)
        {
            base.AttachToDtm(dtm);

            // Binding by property name routes edits through the DTM setters, which rebuild the bus
            // data.
            inputsEditField.SetReference(dtm, nameof(GenericEL6740DeviceDtm.Inputs));
            outputsEditField.SetReference(dtm, nameof(GenericEL6740DeviceDtm.Outputs));
        }
        
        #endregion

        #region InitializeFields
        
        protected override void InitializeFields()
        {
            base.InitializeFields();

            // The tab must exist before the fields that are created on it.
            el6740SettingsTab = CreateTab("EL6740_settings");

            inputsEditField = el6740SettingsTab.Create<IDtmEditField>("EL6740_settings_input", "Words", "EL6740_settings_input_tooltip");
            inputsEditField.ValidationCallback = delegate(IDtmEditField sender)
            {
                // A disabled field always passes validation, whatever text it holds.
                if (!sender.Enabled) { return true; }

                int ins;
                // Text that is not an integer, such as "4.5" or "", fails, as does -1 or 33.
                // Values 0 through 32 pass.
                return(int.TryParse(sender.Text, out ins) && ins >= 0 && ins <= 32);
            };

            outputsEditField = el6740SettingsTab.Create<IDtmEditField>("EL6740_settings_output", "Words", "EL6740_settings_output_tooltip");
            outputsEditField.ValidationCallback = delegate(IDtmEditField sender)
            {
                if (!sender.Enabled) { return true; }

                int outs;
                // Same 0 to 32 rule as the inputs field.
                return(int.TryParse(sender.Text, out outs) && outs >= 0 && outs <= 32);
            };
        }
        
        #endregion
    }
}
