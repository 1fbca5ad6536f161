/*
 * Cooperation modes numbered 0 to 5. NoCooperation and NotCooperating share the value 0 with None.
 */
namespace BelneVel.AtomsServices.ExtensionMethods
{
    public enum RoboTeamCooperationMode
    {
        None,
        TimeSync,
        ProgramCooperation,
        MotionCooperation,
        Master,
        NoCooperation = None,
        /// <summary>
        /// The explicit 5 is required: after NoCooperation = None, an implicit value would be 1 and
        /// would duplicate TimeSync.
        /// </summary>
        SafetyModeControl = 5,
        // Name used by the ObjectStoreMagic code (105).
        NotCooperating = None,
    }
}
