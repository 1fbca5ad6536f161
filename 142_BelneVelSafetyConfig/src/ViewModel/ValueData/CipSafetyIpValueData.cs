using System;
using System.Net;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// The IP address of the CIP Safety interface as entered by the user.
    /// </summary>
    public class CipSafetyIpValueData : LocalValueData<string>
    {
        public CipSafetyIpValueData(string id, EventHandler<EventArgs> valueChanged)
            : base(id, CipSafetyHelpers.DefaultCipSafetyIpAddresstValue, valueChanged)
        {
        }

        protected override string Validate()
        {
            return IPAddress.TryParse(this.Value ?? string.Empty, out _) ? null : ValidationResult.InvalidNumberValue.ToString();
        }
    }
}
