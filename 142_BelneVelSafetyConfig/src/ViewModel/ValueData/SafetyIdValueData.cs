/*
 * Wraps a safety device so that its safety ID can be edited like a parameter value. Value is the
 * edited ID, ActiveSafetyId is the applied one, and IsActive decides whether the ID is checked at
 * all. UpdateParameters with reload copies the device's ID into both; after that, edits change
 * only Value, and GetSafetyDevice writes ActiveSafetyId back into the device and returns it. An
 * out-of-range ID becomes plausibility information. There is no parameter description, so
 * Parameter is always null and Id is the device GUID.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BelneVel.Common.ViewModel;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// The safety ID of a safety device (e.g. the PROFIsafe device of the controller). The value is
    /// the edited ID; ActiveSafetyId is the one applied to the controller.
    /// </summary>
    public class SafetyIdValueData : PropertyChangedNotifier, IInternalValueData, ISafetyIdValueDataInternal
    {
        /// <summary>
        /// The wrapped device, which is both the source and the target of the stored ID.
        /// </summary>
        private readonly SafetyDevice device;
        private uint value;
        private bool isActive;

        public SafetyIdValueData(ParameterDataObject owner, SafetyDevice device)
            : this(owner, device, false, null, true)
        {
        }

        public SafetyIdValueData(ParameterDataObject owner, SafetyDevice device, bool readOnly, EventHandler<EventArgs> valueChanged, bool isActive)
        {
            // Owner and device are required; null throws at construction.
            this.Owner = owner ?? throw new ArgumentNullException(nameof(owner));
            this.device = device ?? throw new ArgumentNullException(nameof(device));
            this.IsReadOnly = readOnly;
            this.isActive = isActive;
            // DisplayName starts as the device name but can be changed, while DeviceName always
            // follows the device.
            this.DisplayName = device.Name;
            if (valueChanged != null)
            {
                this.ValueChanged += valueChanged;
            }
        }

        public event EventHandler<EventArgs> ValueChanged;

        public event EventHandler<EventArgs<bool>> ActivationChanged;

        public ParameterDataObject Owner { get; }

        public Parameter Parameter => null;

        public bool IsReadOnly { get; }

        public uint ActiveSafetyId { get; set; }

        public Guid DeviceGuid => this.device.DeviceGuid;

        public string DeviceName => this.device.Name;

        public string DisplayName { get; set; }

        public bool ActivationStateHasChanged { get; set; }

        public bool IsActive
        {
            get { return this.isActive; }
            set
            {
                if (this.isActive == value)
                {
                    return;
                }

                this.isActive = value;
                // Records an activation change separately from ValueHasChanged.
                this.ActivationStateHasChanged = true;
                this.FirePropertyChanged("IsActive");
                // Listeners receive the new state in the event arguments.
                this.ActivationChanged?.Invoke(this, new EventArgs<bool>(value));
            }
        }

        public virtual uint Max => 65534u;

        public virtual uint Min => 1u;

        /// <summary>
        /// The default is the minimum, 1, unless a derived class changes Min.
        /// </summary>
        public uint DefaultValue => this.Min;

        public uint Value
        {
            get { return this.value; }
            set
            {
                // Equal values raise no events and keep ValueHasChanged as it was.
                if (this.value == value)
                {
                    return;
                }

                this.value = value;
                this.ValueHasChanged = true;
                this.FirePropertyChanged("Value", "CurrentValue", "ValueHasChanged");
                this.ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string CurrentValue
        {
            get { return this.FormatValue(this.Value); }
            set
            {
                // Text that is not an unsigned integer in the current culture is ignored, and the
                // current value is kept.
                if (uint.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out uint parsed))
                {
                    this.Value = parsed;
                }
            }
        }

        public string DefaultValueString => this.FormatValue(this.DefaultValue);

        public string Description => this.device.Description?.ToString() ?? string.Empty;

        public string GroupDescription => string.Empty;

        public string GroupLabel => string.Empty;

        public bool HasError => !string.IsNullOrEmpty(this.Error);

        public string Id => this.DeviceGuid.ToString();

        public string Label => this.DisplayName;

        public string ParentName => string.Empty;

        public string Unit => string.Empty;

        public bool ValueHasChanged { get; set; }

        /// <summary>
        /// Inactive devices never report an error. Example: an active device with ID 0 is below Min
        /// and gives MinValueLimit, while 70000 gives MaxValueLimit.
        /// </summary>
        public string Error => this.IsActive && (this.Value < this.Min || this.Value > this.Max)
            ? (this.Value > this.Max ? ValidationResult.MaxValueLimit : ValidationResult.MinValueLimit).ToString()
            : null;

        public string this[string columnName] => this.Error;

        public string FormatValue(uint formatValue)
        {
            return formatValue.ToString(CultureInfo.CurrentCulture);
        }

        public SafetyDevice GetSafetyDevice()
        {
            // The applied ID, not the edited Value, is written to the device, and the same device
            // object is returned.
            this.device.SafetyId = this.ActiveSafetyId;
            return this.device;
        }

        public PlausibilityErrorInfo GetPlausibilityErrorInfo()
        {
            string error = this.Error;
            // The message arguments are the display name, the shown value and the allowed range
            // from Min to Max.
            return error == null ? null : new PlausibilityErrorInfo("InvalidSafetyId", this.DisplayName, this.CurrentValue, this.Min.ToString(CultureInfo.CurrentCulture), this.Max.ToString(CultureInfo.CurrentCulture));
        }

        public void ToDefault()
        {
            this.Value = this.DefaultValue;
        }

        /// <summary>
        /// Reloading takes the ID of the device; resetting marks the current value as applied.
        /// </summary>
        public void UpdateParameters(bool reloadValues, bool resetChanges)
        {
            if (reloadValues)
            {
                // The backing field is set directly, so reloading raises no ValueChanged and does
                // not set ValueHasChanged.
                this.value = this.device.SafetyId;
                this.ActiveSafetyId = this.device.SafetyId;
            }

            if (resetChanges)
            {
                this.ValueHasChanged = false;
            }

            // Always signals that all properties changed, even when neither flag is set.
            this.FirePropertyChanged(null);
        }
    }
}
