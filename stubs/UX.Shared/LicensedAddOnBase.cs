// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.Licensor;

namespace TelveVo.UX.Shared
{
    /// <summary>
    /// Add-on setting that can only be enabled while its requested features are licensed. No licence
    /// can be had here, so an add-on on this base never becomes enabled.
    /// </summary>
    public abstract class LicensedAddOnBase : PropertyChangedBase, IAddOnSetting
    {
        protected readonly IApplication _application;
        private bool? isEnabled;

        protected LicensedAddOnBase(IApplication application, ILicensingService licensingService, ILicensor licensor)
        {
            _application = application;
        }

        public List<ProductFeature> RequestedFeatures { get; } = new List<ProductFeature>();

        public uint Order => 30u;

        public virtual bool IsEnabled
        {
            get
            {
                if (!isEnabled.HasValue)
                {
                    isEnabled = ReadIsEnabledFromConfig() && IsLicensed();
                }

                return isEnabled.Value;
            }
            set
            {
                var newValue = value && IsLicensed();
                if (isEnabled == newValue)
                {
                    return;
                }

                isEnabled = newValue;
                WriteIsEnabledToConfig(newValue);
                if (newValue)
                {
                    EnableFunctionality();
                }
                else
                {
                    DisableFunctionality();
                }

                NotifyOfPropertyChange(nameof(IsEnabled));
                AddOnHelper.Self.RaiseAddOnStateChanged(this);
            }
        }

        public void EnableAddOn() => IsEnabled = true;

        public void DisableAddOn() => IsEnabled = false;

        public void SaveAndApplySetting()
        {
        }

        public void CancelApplyingSetting()
        {
        }

        protected abstract void DisableFunctionality();

        protected abstract void EnableFunctionality();

        protected abstract bool ReadIsEnabledFromConfig();

        protected abstract void WriteIsEnabledToConfig(bool isEnabled);

        private bool IsLicensed()
        {
            // The licence server of the host is not available: no feature is ever licensed.
            return false;
        }
    }
}
