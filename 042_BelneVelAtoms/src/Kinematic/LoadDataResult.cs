using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// The values are explicit and persisted; NONE means no result has been recorded yet.
    /// </summary>
    public enum LoadDataResult
    {
        /// <summary>
        /// has not been activated yet
        /// </summary>
        NONE = 0,
        /// <summary>
        /// The tool is inside working envelop of the robot Norm 0: 1.0(-0.0/+4.5 deg)
        /// </summary>
        APP = 1,
      
        /// <summary>
        /// he tool is inside static overload envelope
        /// </summary>
        STATOVL = 2,

        /// <summary>
        /// he tool is inside the dynamic envelopePL 2b,d per EN ISO 13849-1; Norm 0:1.0(-0.0/ +4.5 deg)
        /// </summary>
        DYNOVL = 3,
        /// <summary>
        /// he tool is normal to good based on mounting criteria (PL 3a, PL 3b with cycletime 35s; Norm 0.86 ( -0.18/+4.77 deg))
        /// </summary>
        CTCHCK = 4,
        Default = NONE
            
    }
}
