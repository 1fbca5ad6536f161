/*
 * Lists blending parameter kinds; C_DIS has the same value as C_Dis.
 */
namespace BelneVel.Krl
{
    [System.Flags]
    public enum BlendingParameters
    {
        None = 0,
        C_Dis = 1,
        C_Vel = 2,
        C_Ori = 3,
        C_Ptp = 4,
        C_Spl = 5,
        C_Apx = 6,
        C_DIS = C_Dis,
        APO_DIST = 7,
    }
}
