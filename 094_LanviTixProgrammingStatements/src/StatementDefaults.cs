/*
 * Supplies default KRL motion data for spline blocks: one set for CP spline blocks and one for PTP
 * spline blocks. Each template is parsed once from a KRL aggregate literal, and callers get a
 * Clone of it rather than the stored instance.
 */
using BelneVel.Krl2.DataModel;

namespace LanviTix.Programming.Statements
{
    public static class StatementDefaults
    {
        public static IKrlLDat GetDefaultSplineBlockMovementData()
        {
            // Clone runs on the shared template and its result is cast to the interface. The cast
            // throws if Clone returns some other type.
            return (IKrlLDat)DefaultSplineBlockMovementData.Clone();
        }

        public static IKrlPDat GetDefaultPtpSplineBlockMovementData()
        {
            return (IKrlPDat)DefaultPtpSplineBlockMovementData.Clone();
        }
        
        /// <summary>
        /// Static readonly initializers run when the type is initialized, before any static method
        /// executes, so the getters above can use these fields even though they are declared below
        /// them.
        /// </summary>
        private static readonly IKrlLDat DefaultSplineBlockMovementData = KrlLDat.FromString("{CB {AUX_PT {ORI #CONSIDER,E1 #CONSIDER,E2 #CONSIDER,E3 #CONSIDER,E4 #CONSIDER,E5 #CONSIDER,E6 #CONSIDER},TARGET_PT {ORI #INTERPOLATE,E1 #INTERPOLATE,E2 #INTERPOLATE,E3 #INTERPOLATE,E4 #INTERPOLATE,E5 #INTERPOLATE,E6 #INTERPOLATE}},APO_FAC 50.0,APO_DIST 500,AXIS_ACC 100.0,AXIS_VEL 100.0,CIRC_TYP #BASE,JERK_FAC 50.0,ORI_TYP #VAR,VEL 2,ACC 100,GEAR_JERK 100.0,EXAX_IGN 0}");

        private static readonly IKrlPDat DefaultPtpSplineBlockMovementData = KrlPDat.FromString("{APO_MODE #CDIS,APO_DIST 500,VEL 100,ACC 100,GEAR_JERK 100.0,EXAX_IGN 0}");
    }
}
