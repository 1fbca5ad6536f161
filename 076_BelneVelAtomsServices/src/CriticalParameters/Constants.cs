/*
 * Holds a relative, backslash-separated path to the critical-parameters XSD, so its target depends
 * on how callers resolve it.
 */
namespace BelneVel.AtomsServices.CriticalParameters
{
    public static class Constants
    {
        #region constants

        public const string CriticalParamsSchemaPath =
            @"..\System\Common\Schemes\CritParams.xsd";

        #endregion
    }
}
