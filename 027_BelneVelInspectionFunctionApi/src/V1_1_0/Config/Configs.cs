/*
 * Holds one string constant naming the V1_1_0 InspectionFunctionApiComponent.
 */
namespace BelneVel.InspectionFunctionApi.V1_1_0.Config
{
    public static class Configs
    {
        public const string InspectionFunctionApiComponent = "BelneVel.InspectionFunctionApi.V1_1_0.InspectionFunctionApiComponent";
    }
}
