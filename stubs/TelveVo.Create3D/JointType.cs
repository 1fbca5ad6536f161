// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>How a joint of the host's kinematics moves.</summary>
    public enum JointType
    {
        Rotational,
        Translational,
        RailEntityR,
        Custom,
        // Names used by the ObjectStoreMagic code (105).
        Prismatic = Translational,
        Prismaticspline = 4,
        Rotationalspline = 5,
        // Names of the kLib modules (209).
        PartialRotational = 6,
        RotaryJoint = Rotational,
        PrismaticJoint = Translational,
        eRotational = Rotational,
        ePrismatic = Translational,
    }
}
