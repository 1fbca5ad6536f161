/*
 * Holds an add-on's enabled flag, which is read from configuration on first use and then cached in
 * a nullable field. Subclasses supply the config read and write and the enable and disable hooks.
 * Setting a new value saves it, runs the matching hook and then raises both a property-change and
 * an add-on-state notification.
 */
using Caliburn.Micro;
using TelveVo.UX.Shared;

namespace UXAddOn.ProcessLayer
{
    public abstract class LicenseFreeAddOnBase : PropertyChangedBase, IAddOnSetting
    {
        /// <summary>
        /// A null value means the flag has not yet been loaded from configuration.
        /// </summary>
        private bool? _isEnabled;

        protected abstract void DisableFunctionality();
        protected abstract void EnableFunctionality();
        protected abstract bool ReadIsEnabledFromConfig();
        protected abstract void WriteIsEnabledToConfig(bool isEnabled);

        public virtual bool IsEnabled
        {
            get
            {
                // The first read loads the value and announces it so listeners learn the starting
                // state. The enable and disable hooks do not run here.
                if (!_isEnabled.HasValue)
                {
                    _isEnabled = ReadIsEnabledFromConfig();
                    PublishChangeOfIsEnabled();
                }
                return _isEnabled.Value;
            }
            set
            {
                // Before the first load, any value counts as a change, so the first set always
                // writes config and runs a hook.
                if (!_isEnabled.HasValue || _isEnabled.Value != value)
                {
                    _isEnabled = value;
                    // The value is saved before the hook runs, so a hook that fails still leaves
                    // the config updated.
                    WriteIsEnabledToConfig(_isEnabled.Value);
                    if (_isEnabled.Value)
                        EnableFunctionality();
                    else
                        DisableFunctionality();
                    PublishChangeOfIsEnabled();
                }
            }
        }

        public uint Order => 30u;

        public void CancelApplyingSetting()
        {
        }

        public void DisableAddOn()
        {
            IsEnabled = false;
        }

        public void EnableAddOn()
        {
            IsEnabled = true;
        }

        public void SaveAndApplySetting()
        {
        }

        private void PublishChangeOfIsEnabled()
        {
            NotifyOfPropertyChange(nameof(IsEnabled));
            AddOnHelper.Self.RaiseAddOnStateChanged(this);
        }
    }
}
