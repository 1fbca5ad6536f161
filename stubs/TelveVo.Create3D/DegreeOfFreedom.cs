// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public enum DegreeOfFreedom
    {
        None,
        TransX,
        TransY,
        TransZ,
        RotX,
        RotY,
        RotZ,
        CustomA,
        CustomB,
        CustomC
        // Names of the kLib modules (209): the translation directions of a jog.
        ,X = TransX,
        Y = TransY,
        Z = TransZ
    }
}
