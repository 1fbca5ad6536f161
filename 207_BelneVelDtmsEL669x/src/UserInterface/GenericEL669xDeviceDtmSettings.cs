/*
 * Settings page for GenericEL669xDeviceDtm that adds a tab with a data-type combo box and a count
 * field for inputs and the same pair for outputs. InitializeFields creates the controls and wires
 * their validation. AttachToDtm then binds them to InputCount, OutputCount, InputTypeAsString and
 * OutputTypeAsString. A type change is vetoed by ComboBoxChangeValidator when it conflicts with
 * signal connections, and each type change revalidates the paired count, because the allowed count
 * depends on the width.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Syritia.SignalConnection;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.EtherCat.UserInterface;

namespace BelneVel.Dtms.EL669x.UserInterface
{
    [ToolboxItem(false)]
    [Guid("4A5A4FED-5641-49FF-9CE0-05F95D3A8B29"), ComVisible(true)]
    public class GenericEL669xDeviceDtmSettings : EtherCatDeviceSettings
    {
        private IDtmTabPage el669xSettingsTab;

        // Input
        private IDtmEditField inputsEditField;
        private IDtmComboBox inputsComboBox;

        // Output
        private IDtmEditField outputsEditField;
        private IDtmComboBox outputsComboBox;

        protected override void AttachToDtm(IDtmBase dtm)
        {
            base.AttachToDtm(dtm);

            // Uses the controls made in InitializeFields, which must already have run; counts bind
            // by property name, and types bind to the string properties so the boxes work with
            // ValueList entries.
            inputsEditField.SetReference(dtm, "InputCount");
            inputsComboBox.SetReference(dtm, dtm.GetType().GetProperty("InputTypeAsString"));

            outputsEditField.SetReference(dtm, "OutputCount");
            outputsComboBox.SetReference(dtm, dtm.GetType().GetProperty("OutputTypeAsString"));
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();

            el669xSettingsTab = CreateTab("EL669x_settings");

            // Inputs
            el669xSettingsTab.Create<IDtmCaption>("EL669x_settings_inputs");

            inputsComboBox = el669xSettingsTab.Create<IDtmComboBox>("EL669x_settings_datatype");
            inputsComboBox.DtmToolTip = "EL669x_settings_inputs_datatype_tooltip";
            inputsComboBox.OnChanged += InputsComboBox_OnChanged;
            // The box lists the same strings that InputTypeAsString returns, so the bound value
            // matches an item.
            inputsComboBox.SetValues(GenericEL669xDeviceDtm.ValueList);
            // Owner is read each time validation runs, not when the callback is created.
            inputsComboBox.ValidationCallback = sender => ValidateInputsComboBoxChange(sender, Owner);

            inputsEditField = el669xSettingsTab.Create<IDtmEditField>("EL669x_settings_count");
            inputsEditField.DtmToolTip = "EL669x_settings_inputs_count_tooltip";
            inputsEditField.ValidationCallback = sender => ValidateCount(sender, inputsComboBox);

            // Outputs
            el669xSettingsTab.Create<IDtmCaption>("EL669x_settings_outputs");

            outputsComboBox = el669xSettingsTab.Create<IDtmComboBox>("EL669x_settings_datatype");
            outputsComboBox.DtmToolTip = "EL669x_settings_outputs_datatype_tooltip";
            outputsComboBox.OnChanged += OutputsComboBox_OnChanged;
            outputsComboBox.SetValues(GenericEL669xDeviceDtm.ValueList);
            outputsComboBox.ValidationCallback = sender => ValidateOutputsComboBoxChange(sender, Owner);

            outputsEditField = el669xSettingsTab.Create<IDtmEditField>("EL669x_settings_count");
            outputsEditField.DtmToolTip = "EL669x_settings_outputs_count_tooltip";
            outputsEditField.ValidationCallback = sender => ValidateCount(sender, outputsComboBox);
        }

        private bool ValidateInputsComboBoxChange(IDtmComboBox sender, IDtmBase dtmObject)
        {
            var comboBoxChangeValidator = new ComboBoxChangeValidator(sender, dtmObject);
            return comboBoxChangeValidator.ValidateConnections(IOType.Input);
        }

        private bool ValidateOutputsComboBoxChange(IDtmComboBox sender, IDtmBase dtmObject)
        {
            var comboBoxChangeValidator = new ComboBoxChangeValidator(sender, dtmObject);
            return comboBoxChangeValidator.ValidateConnections(IOType.Output);
        }

        private static bool ValidateCount(IDtmEditField count, IDtmComboBox type)
        {
            // A disabled control or an empty type selection skips the check; text that is not an
            // integer fails.
            if (!count.Enabled || !type.Enabled || type.SelectedItem == null)
            {
                return true;
            }

            if (!int.TryParse(count.Text, out int numOfChannels))
            {
                return false;
            }

            // Total bits must be a whole number of bytes and at most 3840, and the count must lie
            // in 0 to 59. For example, 7 Bit channels give 7 bits and fail, 16 Bit channels give
            // 16 bits and pass, and 59 LWord channels give 3776 bits and pass.
            var bitSize = (long)GenericEL669xDeviceDtm.DataTypeFromString((string)type.SelectedItem) * numOfChannels;

            if (bitSize % 8 != 0 || bitSize > 3840)
            {
                return false;
            }

            return numOfChannels >= 0 && numOfChannels <= 59;
        }

        private void InputsComboBox_OnChanged(object sender, EventArgs e)
        {
            // Re-runs the count check because a new width can make the current count valid or
            // invalid.
            inputsEditField.ValidateData();
        }

        private void OutputsComboBox_OnChanged(object sender, EventArgs e)
        {
            outputsEditField.ValidateData();
        }
    }
}
