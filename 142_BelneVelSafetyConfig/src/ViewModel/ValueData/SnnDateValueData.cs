using System;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// The date part of the CIP Safety SNN as entered by the user, in the chosen input method.
    /// </summary>
    public class SnnDateValueData : CipSafetySnnValueData<string>
    {
        public SnnDateValueData(string id, EventHandler<EventArgs> valueChanged)
            : base(id, CipSafetyHelpers.DefaultSnnDateValue, valueChanged)
        {
        }

        protected override string Convert(string value, CipSafetySnnInputMethod from, CipSafetySnnInputMethod to)
        {
            return CipSafetyHelpers.ConvertSnnDateValue(value, from, to);
        }
    }
}
