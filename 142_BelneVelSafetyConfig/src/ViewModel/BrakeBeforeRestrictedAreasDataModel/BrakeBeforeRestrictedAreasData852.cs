using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.BrakeBeforeRestrictedAreasDataModel
{
    /// <summary>
    /// Safety configurations up to firmware 8.5.2 have no braking before restricted areas: the
    /// option is never available and has no enable switch.
    /// </summary>
    public class BrakeBeforeRestrictedAreasData852 : ParameterDataObject, ISafetyBrakeBeforeRestrictedAreasData
    {
        public BrakeBeforeRestrictedAreasData852(ISafetyConfigBaseVM viewModel)
            : base(viewModel)
        {
        }

        public bool IsAvailable => false;

        public IEnumValueData Enabled => null;

        public bool IsConfigurationAllowed => false;

        public bool IsConfigurationValid => true;

        public bool IsActivated => false;

        public void UpdateBrakingBeforeParameters()
        {
        }
    }
}
