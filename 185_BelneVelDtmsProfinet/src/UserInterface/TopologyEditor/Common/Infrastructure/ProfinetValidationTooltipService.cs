/*
 * Builds the tooltip for an offline partner port entry by extracting and validating the bracketed
 * station name and showing its validation errors. A null port, or a name without errors, falls
 * back to the expected full-name format text.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Resources;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
  internal class ProfinetValidationTooltipService : IValidationTooltipService
  {
    public string GetOfflinePortValidationTooltip(string port)
    {
      if (port != null)
      {
        var validationResult = new ProfinetNameOfStation(PortFullName.ParseStationNamePart(port)).ValidationResult;

        if (!string.IsNullOrWhiteSpace(validationResult.ValidationErrorsAsString))
        {
          return validationResult.ValidationErrorsAsString;
        }
      }

      return ProfinetWrapperDtmResources.TopologyTableEditor_PartnerPortFullNameFormat;
    }
  }
}
