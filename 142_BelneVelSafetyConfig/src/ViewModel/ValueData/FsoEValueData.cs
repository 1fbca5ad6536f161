using System;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// The FSoE address of the controller's FSoE device, which may use the full 16-bit range.
    /// </summary>
    public class FsoEValueData : SafetyIdValueData
    {
        public FsoEValueData(ParameterDataObject owner, SafetyDevice device)
            : base(owner, device)
        {
        }

        public FsoEValueData(ParameterDataObject owner, SafetyDevice device, bool readOnly, EventHandler<EventArgs> valueChanged, bool isActive)
            : base(owner, device, readOnly, valueChanged, isActive)
        {
        }

        public override uint Max => 65535u;
    }
}
