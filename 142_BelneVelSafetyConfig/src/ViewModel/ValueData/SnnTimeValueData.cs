using System;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// The time part of the CIP Safety SNN as entered by the user, in the chosen input method.
    /// </summary>
    public class SnnTimeValueData : CipSafetySnnValueData<string>
    {
        /// <summary>
        /// The stored time when no SNN was set.
        /// </summary>
        public const uint NoSnnSetValue = uint.MaxValue;

        public const string SnnTimeNotSetValue = "--:--:--.---";

        public SnnTimeValueData(string id, EventHandler<EventArgs> valueChanged)
            : base(id, CipSafetyHelpers.DefaultSnnTimeValue, valueChanged)
        {
        }

        protected override string Convert(string value, CipSafetySnnInputMethod from, CipSafetySnnInputMethod to)
        {
            return CipSafetyHelpers.ConvertSnnTimeValue(value, from, to);
        }
    }
}
