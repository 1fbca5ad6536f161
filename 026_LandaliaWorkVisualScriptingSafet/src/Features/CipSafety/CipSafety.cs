/*
 * Exposes the CIP Safety parameters of the safety configuration view model to scripts as typed
 * get/set wrappers, each gated on the device firmware version. CipSafety builds the wrappers from
 * one view model. It throws when the base CIP Safety check fails, creates the SNN date and time
 * wrappers once that check passes, and creates the IP address and input-method wrappers only when
 * a second version check also passes. Every wrapper reads and writes through the view model's
 * CommonData cast to ICommonSafetyDataInternal, and calls Save after a change. The input method is
 * stored on both the SNN time and SNN date data, so it is written to both and read back from the
 * time entry.
 */
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.ValueData;
using BelneVel.SafetyConfig.WorkVisualImpl;
using System;
using CommonSnnInputMethod = BelneVel.SafetyConfig.ViewModel.ValueData.CipSafetySnnInputMethod;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.CipSafety
{
    /// <summary>
    /// Groups the four wrappers behind ICipSafety; the properties are get-only and are set only in
    /// the constructor.
    /// </summary>
    public class CipSafety : ICipSafety
    {
        public CipSafety(ISafetyConfigWorkVisualVM viewModel)
        {
            // The firmware string is parsed with System.Version, so a value not in dotted numeric
            // form throws before any version check runs.
            var firmwareVersion = new Version(viewModel.DeviceController.FirmwareVersion);
            if (!CipSafetyHelpers.CheckVersionForCipSafety(firmwareVersion))
                throw new ScriptException("Cip Safety functionality is only available from 8.7.2 (some functions from 8.7.3)");
            if (CipSafetyHelpers.CheckVersionForCipSafety(firmwareVersion))
            {
                // The date and time wrappers need only the base check, which has already passed
                // here; their own constructors repeat it.
                CipSafetySnnDate = new CipSafetySnnDate(viewModel);
                CipSafetySnnTime = new CipSafetySnnTime(viewModel);
            }
            // The IP address and input method depend on a separate check; when it fails, no
            // exception is raised and these two properties stay null.
            if (CipSafetyHelpers.CheckVersionForCipSafetyIpAndInputMethod(firmwareVersion))
            {
                CipSafetyIpAddress = new CipSafetyIpAddress(viewModel);
                CipSafetySnnInputMethod = new CipSafetySnnInputMethod(viewModel);
            }
        }

        /// <summary>
        /// This property and CipSafetySnnInputMethod can be null on older firmware, so callers must
        /// test them before use.
        /// </summary>
        public CipSafetyIpAddress CipSafetyIpAddress { get; }
        public CipSafetySnnDate CipSafetySnnDate { get; }
        public CipSafetySnnTime CipSafetySnnTime { get; }
        public CipSafetySnnInputMethod CipSafetySnnInputMethod { get; }
    }

    /// <summary>
    /// Provides access to set and get the Ip Address of F Bus.
    /// </summary>
    public class CipSafetyIpAddress : SafetyParamBase<string>
    {
        /// <summary>
        /// Assigned only when the version check passes; otherwise the constructor throws, so every
        /// constructed instance holds a view model.
        /// </summary>
        private readonly ISafetyConfigWorkVisualVM viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CipSafetyIpAddress"/> class.
        /// </summary>
        /// <param name="viewModel">The safety configuration viewmodel.</param>
        public CipSafetyIpAddress(ISafetyConfigWorkVisualVM viewModel)
        {
            var firmwareVersion = new Version(viewModel.DeviceController.FirmwareVersion);
            if (CipSafetyHelpers.CheckVersionForCipSafetyIpAndInputMethod(firmwareVersion))
            {
                this.viewModel = viewModel;
                // If CommonData does not implement ICommonSafetyDataInternal, the null-conditional
                // leaves Default null instead of throwing.
                Default = (viewModel.CommonData as ICommonSafetyDataInternal)?.CipSafetyIpAddress.DefaultValue;
            }
            else
            {
                throw new ScriptException("Cip Safety Ip Address functionality is only available from 8.7.3");
            }
        }

        /// <summary>
        /// Returns the stored parameter value.
        /// </summary>
        /// <returns>
        /// The stored parameter value.
        /// </returns>
        protected override string GetValue()
        {
            // The firmware version is read again from the device controller on each access rather
            // than cached, so the check follows the controller's current value.
            var firmwareVersion = new Version(viewModel.DeviceController.FirmwareVersion);
            if (CipSafetyHelpers.CheckVersionForCipSafetyIpAndInputMethod(firmwareVersion))
            {
                // The null-conditional short-circuits the whole chain, so a CommonData of another
                // type passes null to Convert.ToString instead of throwing.
                return Convert.ToString((viewModel.CommonData as ICommonSafetyDataInternal)?.CipSafetyIpAddress.CurrentValue);
            }
            throw new ScriptException("Cip Safety Ip Address functionality is only available from 8.7.3");

        }

        /// <summary>
        /// Sets the parameter value.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="ScriptException"></exception>
        protected override void SetValue(string newValue)
        {
            var firmwareVersion = new Version(viewModel.DeviceController.FirmwareVersion);
            if (CipSafetyHelpers.CheckVersionForCipSafetyIpAndInputMethod(firmwareVersion))
            {
                var cipSafetyIpValueData = (viewModel.CommonData as ICommonSafetyDataInternal)?.CipSafetyIpAddress;
                // Null here means CommonData is not ICommonSafetyDataInternal; that case is
                // reported as a ScriptException rather than a null reference.
                if (cipSafetyIpValueData != null)
                {
                    cipSafetyIpValueData.Value = newValue;
                    // The value is assigned first and then checked against its label; if
                    // AssertParameterSetting throws, the Save on the next line is not reached.
                    AssertParameterSetting(newValue, cipSafetyIpValueData.Label);
                    viewModel.Save();
                }
                else
                {
                    throw new ScriptException($"Cip Safety IP address value data is null.");
                }
            }
            else
            {
                throw new ScriptException("Cip Safety Ip Address functionality is only available from 8.7.3");
            }
        }
    }

    /// <summary>
    /// Provides access to set and get the SNN date.
    /// </summary>
    public class CipSafetySnnDate : SafetyParamBase<string>
    {
        /// <summary>
        /// Assigned only after the base version check passes, as in the IP address wrapper.
        /// </summary>
        private readonly ISafetyConfigWorkVisualVM viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CipSafetySnnDate"/> class.
        /// </summary>
        /// <param name="viewModel">The safety configuration viewmodel.</param>
        public CipSafetySnnDate(ISafetyConfigWorkVisualVM viewModel)
        {
            var firmwareVersion = new Version(viewModel.DeviceController.FirmwareVersion);
            if (CipSafetyHelpers.CheckVersionForCipSafety(firmwareVersion))
            {
                this.viewModel = viewModel;
                Default = (viewModel.CommonData as ICommonSafetyDataInternal)?.CipSafetySnnDate.DefaultValue;
            }
            else
            {
                throw new ScriptException("Cip Safety SNN Date functionality is only available from 8.7.2");
            }
        }

        /// <summary>
        /// Returns the stored parameter value.
        /// </summary>
        /// <returns>
        /// The stored parameter value.
        /// </returns>
        protected override string GetValue()
        {
            // Unlike the IP address wrapper, date reads and writes do not repeat the version
            // check; only the constructor gates them.
            return Convert.ToString((viewModel.CommonData as ICommonSafetyDataInternal)?.CipSafetySnnDate.CurrentValue);
        }

        /// <summary>
        /// Sets the parameter value.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="ScriptException"></exception>
        protected override void SetValue(string newValue)
        {
            var cipSafetySnnDateValueData = (viewModel.CommonData as ICommonSafetyDataInternal)?.CipSafetySnnDate;
            if (cipSafetySnnDateValueData != null)
            {
                // Same order as the IP address setter: assign, check with the label, then persist
                // through Save.
                cipSafetySnnDateValueData.Value = newValue;
                AssertParameterSetting(newValue, cipSafetySnnDateValueData.Label);
                viewModel.Save();
            }
            else
            {
                throw new ScriptException($"Cip Safety SNN Date value data is null.");
            }
        }
    }

    /// <summary>
    /// Provides access to set and get the input method of SNN.
    /// </summary>
    public class CipSafetySnnInputMethod : SafetyParamBase<CipSafetyInputMethod>
    {
        private readonly ISafetyConfigWorkVisualVM viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CipSafetySnnInputMethod"/> class.
        /// </summary>
        /// <param name="viewModel">The safety configuration viewmodel.</param>
        public CipSafetySnnInputMethod(ISafetyConfigWorkVisualVM viewModel)
        {
            var firmwareVersion = new Version(viewModel.DeviceController.FirmwareVersion);
            if (CipSafetyHelpers.CheckVersionForCipSafetyIpAndInputMethod(firmwareVersion))
            {
                this.viewModel = viewModel;
                // The default comes from the helper's shared constant, not from CommonData, and is
                // converted to the scripting enum.
                Default = ConvertCommonValueToScripting(CipSafetyHelpers.DefaultCipSafetyInputMethod);
            }
            else
            {
                throw new ScriptException("Cip Safety Input method functionality is only available from 8.7.3");
            }
        }

        /// <summary>
        /// Returns the stored parameter value.
        /// </summary>
        /// <returns>
        /// The stored parameter value.
        /// </returns>
        protected override CipSafetyInputMethod GetValue()
        {
            var firmwareVersion = new Version(viewModel.DeviceController.FirmwareVersion);
            if (CipSafetyHelpers.CheckVersionForCipSafetyIpAndInputMethod(firmwareVersion))
            {
                // The hard cast throws InvalidCastException if CommonData is another type, unlike
                // the null-conditional reads elsewhere; the value comes from the SNN time entry
                // only.
                return ConvertCommonValueToScripting(((ICommonSafetyDataInternal) viewModel.CommonData).CipSafetySnnTime.InputMethod);
            }
            throw new ScriptException("Cip Safety Input method functionality is only available from 8.7.3");
        }

        /// <summary>
        /// Sets the parameter value.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="ScriptException"></exception>
        protected override void SetValue(CipSafetyInputMethod newValue)
        {
            var firmwareVersion = new Version(viewModel.DeviceController.FirmwareVersion);
            if (CipSafetyHelpers.CheckVersionForCipSafetyIpAndInputMethod(firmwareVersion))
            {
                // Writes and saves only when the requested method differs from the stored one. For
                // example, stored Hexadecimal and new Hexadecimal gives no write and no Save,
                // while new Decimal updates both entries.
                if (ConvertCommonValueToScripting(((ICommonSafetyDataInternal) viewModel.CommonData).CipSafetySnnTime
                    .InputMethod) != newValue)
                {
                    ((ICommonSafetyDataInternal) viewModel.CommonData).CipSafetySnnTime.InputMethod =
                        ConvertScriptingValueToCommon(newValue);
                    ((ICommonSafetyDataInternal) viewModel.CommonData).CipSafetySnnDate.InputMethod =
                        ConvertScriptingValueToCommon(newValue);
                    // Both the time and date entries are updated before a single Save, which keeps
                    // their input methods equal.
                    viewModel.Save();
                }
            }
            else
            {
                throw new ScriptException("Cip Safety Input method functionality is only available from 8.7.3");
            }
        }
        /// <summary>
        /// Maps member to member by name. An out-of-range value such as (CipSafetyInputMethod)7
        /// reaches the default branch and throws a ScriptException.
        /// </summary>
        private CommonSnnInputMethod ConvertScriptingValueToCommon(CipSafetyInputMethod sourceFormat)
        {
            switch (sourceFormat)
            {
                case CipSafetyInputMethod.Formatted:
                    return CommonSnnInputMethod.Formatted;
                case CipSafetyInputMethod.Hexadecimal:
                    return CommonSnnInputMethod.Hexadecimal;
                case CipSafetyInputMethod.Decimal:
                    return CommonSnnInputMethod.Decimal;
                default:
                    throw new ScriptException("Invalid source Cip Safety SNN input format.");
            }
        }

        /// <summary>
        /// The inverse mapping, used for the default, for reads and for the change comparison in
        /// SetValue, so an unknown stored value throws on any of those paths.
        /// </summary>
        private CipSafetyInputMethod ConvertCommonValueToScripting(CommonSnnInputMethod sourceFormat)
        {
            switch (sourceFormat)
            {
                case CommonSnnInputMethod.Formatted:
                    return CipSafetyInputMethod.Formatted;
                case CommonSnnInputMethod.Hexadecimal:
                    return CipSafetyInputMethod.Hexadecimal;
                case CommonSnnInputMethod.Decimal:
                    return CipSafetyInputMethod.Decimal;
                default:
                    throw new ScriptException("Invalid source Cip Safety SNN input format.");
            }
        }
    }

    /// <summary>
    /// Provides access to set and get the SNN Time.
    /// </summary>
    public class CipSafetySnnTime : SafetyParamBase<string>
    {
        /// <summary>
        /// Assigned only after the base version check passes, matching the date wrapper.
        /// </summary>
        private readonly ISafetyConfigWorkVisualVM viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CipSafetySnnTime"/> class.
        /// </summary>
        /// <param name="viewModel">The safety configuration viewmodel.</param>
        public CipSafetySnnTime(ISafetyConfigWorkVisualVM viewModel)
        {
            var firmwareVersion = new Version(viewModel.DeviceController.FirmwareVersion);
            if (CipSafetyHelpers.CheckVersionForCipSafety(firmwareVersion))
            {
                this.viewModel = viewModel;
                // As with the date, a CommonData of another type leaves Default null.
                Default = (viewModel.CommonData as ICommonSafetyDataInternal)?.CipSafetySnnTime.DefaultValue;
            }
            else
            {
                throw new ScriptException("Cip Safety SNN Time functionality is only available from 8.7.2");
            }
        }

        /// <summary>
        /// Returns the stored parameter value.
        /// </summary>
        /// <returns>
        /// The stored parameter value.
        /// </returns>
        protected override string GetValue()
        {
            // Mirrors the date wrapper: there is no per-access version check, and a CommonData of
            // another type passes null to Convert.ToString.
            return Convert.ToString((viewModel.CommonData as ICommonSafetyDataInternal)?.CipSafetySnnTime.CurrentValue);
        }

        /// <summary>
        /// Sets the parameter value.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <exception cref="ScriptException"></exception>
        protected override void SetValue(string newValue)
        {
            var cipSafetySnnTimeValueData = (viewModel.CommonData as ICommonSafetyDataInternal)?.CipSafetySnnTime;
            if (cipSafetySnnTimeValueData != null)
            {
                // Assign, check with the label, then Save; if the check throws, nothing is saved.
                cipSafetySnnTimeValueData.Value = newValue;
                AssertParameterSetting(newValue, cipSafetySnnTimeValueData.Label);
                viewModel.Save();
            }
            else
            {
                throw new ScriptException($"Cip Safety SNN Time value data is null.");
            }
        }
    }
}
