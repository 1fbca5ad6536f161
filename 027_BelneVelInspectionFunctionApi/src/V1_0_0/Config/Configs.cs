/*
 * Holds the full component name string for the inspection function API.
 */
namespace BelneVel.InspectionFunctionApi.V1_0_0.Config
{
    public class Configs
    {
        public const string InspectionFunctionApiComponent = "BelneVel.InspectionFunctionApi.V1_0_0.InspectionFunctionApiComponent";
    }
}
