using System;
using System.Globalization;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// A value of a tool sphere taken from the sphere pool. The parameter id is the id mask filled
    /// with the pool number, so it follows the sphere when it moves to another pool entry.
    /// </summary>
    public class SphereDoubleValueData : DoubleValueData, ISphereDoubleValueData
    {
        private readonly string idMask;

        public SphereDoubleValueData(ParameterDataObject owner, string idMask, uint poolNumber, bool readOnly, EventHandler<EventArgs> valueChanged)
            : base(owner, string.Format(CultureInfo.InvariantCulture, idMask, poolNumber), readOnly, valueChanged)
        {
            this.idMask = idMask;
        }

        public void RefreshPoolNumber(uint newPoolNumber)
        {
            this.Id = string.Format(CultureInfo.InvariantCulture, this.idMask, newPoolNumber);
            this.UpdateParameters(true, false);
        }

        public void SetValueChanged(bool value)
        {
            this.ValueHasChanged = value;
        }
    }
}
