namespace BelneVel.InspectionFunctionApi.V0_2_0.Config
{
    public class Configs
    {
        #region Components

        /// <summary>
        /// The configuration key name for the inspection function API component.
        /// </summary>
        public const string InspectionFunctionApiComponent = "BelneVel.InspectionFunctionApi.V0_2_0.InspectionFunctionApiComponent";

        #endregion Components
    }
}
