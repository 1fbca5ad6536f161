using System.Linq;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// Where the load data has been taken from. 
    /// </summary>
    public enum LoadDataMode
    {
        /// <summary>
        /// The values are explicit and persisted, so existing numbers must not be renumbered.
        /// </summary>
        NONE = 0,
        CAD = 1, //value from CAD
        T1 = 2,  //measured by test in dedicated velocity range
        T2 = 3,  //measured by test in dedicated velocity range
        AUT = 4, //same as AUT in 2.5
        EX = 5,  //(MASS)set by command due to altering the load (tool)
        MANUAL = 6,
        Xyz = 7,
        // Names used by the MadaConfiguration code.
        User = 8,
        // Names used by the ToolBaseManagement code.
        Default = NONE,
        None = NONE,
        Manual = MANUAL,
        OneCl = 9,
        Calculated = 10
    }
}
